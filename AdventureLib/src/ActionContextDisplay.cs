/*
 * Builds an on-screen hint panel with two stacked rows, interact and item, each pairing an input
 * label with a line of text inside a bordered touch button. The constructor picks the label form
 * once from the display type: a bracketed key for keyboard, an input image for gamepad, or a
 * bracketed action name for touch. After that, SetText is the only thing that changes the panel.
 * It fills both text blocks, shows each button only when its text is non-empty, hides the whole
 * stack when both are empty and asks the user interface to redo layout.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using PixelEngine;

namespace AdventureLib
{
    /// <summary>
    /// Chooses what label sits in front of each action's text; the constructor reads it in two
    /// switches, one per row.
    /// </summary>
    public enum EActionContextDisplayType
    {
        Keyboard,
        GamePad,
        Touch
    }

    public class ActionContextDisplay : VerticalStack
    {
        /// <summary>
        /// Each action has a horizontal row (label plus text), the text block SetText writes into,
        /// and the button wrapping that row; the button is the part shown or hidden.
        /// </summary>
        HorizontalStack interactDisplay, itemDisplay;
        TextBlock interactText, itemText;
        BorderedTouchButton interactButton, itemButton;

        public ActionContextDisplay(PixFont font, PixColor labelColor, PixColor textColor, EActionContextDisplayType displayType)
        {
            // Starts hidden; only a SetText call with at least one non-empty string makes the
            // panel visible.
            Visible = false;

            interactDisplay = new HorizontalStack();
            
            switch(displayType)
            {
                case EActionContextDisplayType.Keyboard:
                    interactDisplay.Children.Add(new TextBlock()
                    {
                        Text = "[x]  ",
                        Font = font,
                        TextColor = labelColor
                    });
                    break;
                case EActionContextDisplayType.GamePad:
                    // The image is looked up with the string "Interact", the same string given to
                    // the interact button below.
                    interactDisplay.Children.Add(new ImageElement()
                    {
                        Image = PixGame.InputManager.GetInputImage("Interact"),
                        HorizontalAlignment = EHorizontalAlignment.Center,
                        VerticalAlignment = EVerticalAlignment.Center,
                        HorizontalPadding = 5,
                    });
                    break;
                case EActionContextDisplayType.Touch:
                    interactDisplay.Children.Add(new TextBlock()
                    {
                        Text = "[Interact]  ",
                        Font = font,
                        TextColor = labelColor
                    });
                    break;
            }

            // The assignment inside Add keeps a direct reference, so SetText can change this text
            // later without searching the row's children.
            interactDisplay.Children.Add(interactText = new TextBlock()
            {
                Font = font,
                TextColor = textColor,
                HorizontalAlignment = EHorizontalAlignment.Center,
                VerticalAlignment = EVerticalAlignment.Center,
                HorizontalPadding = 5
            });

            // Padding is copied from the text button defaults, so this row is spaced like a plain
            // text touch button.
            interactDisplay.HorizontalPadding = TextTouchButton.DefaultTextHorizontalPadding;
            interactDisplay.VerticalPadding = TextTouchButton.DefaultTextVerticalPadding;

            interactButton = new BorderedTouchButton("Interact", interactDisplay);
            // Created hidden, like the panel itself, so nothing shows until SetText supplies text.
            interactButton.Visible = false;
            Children.Add(interactButton);

            itemDisplay = new HorizontalStack();
            // Same three cases as for the interact row, producing the item row's label in matching
            // style.
            switch (displayType)
            {
                case EActionContextDisplayType.Keyboard:
                    itemDisplay.Children.Add(new TextBlock()
                    {
                        Text = "[z]  ",
                        Font = font,
                        TextColor = labelColor
                    });
                    break;
                case EActionContextDisplayType.GamePad:
                    itemDisplay.Children.Add(new ImageElement()
                    {
                        Image = PixGame.InputManager.GetInputImage("Item"),
                        HorizontalAlignment = EHorizontalAlignment.Center,
                        VerticalAlignment = EVerticalAlignment.Center,
                        HorizontalPadding = 5,
                    });
                    break;
                case EActionContextDisplayType.Touch:
                    itemDisplay.Children.Add(new TextBlock()
                    {
                        Text = "[Item]  ",
                        Font = font,
                        TextColor = labelColor
                    });
                    break;
            }

            itemDisplay.Children.Add(itemText = new TextBlock()
            {
                Font = font,
                TextColor = textColor,
                HorizontalAlignment = EHorizontalAlignment.Center,
                VerticalAlignment = EVerticalAlignment.Center,
                HorizontalPadding = 5
            });

            itemDisplay.HorizontalPadding = TextTouchButton.DefaultTextHorizontalPadding;
            itemDisplay.VerticalPadding = TextTouchButton.DefaultTextVerticalPadding;

            itemButton = new BorderedTouchButton("Item", itemDisplay);
            itemButton.Visible = false;
            Children.Add(itemButton);
        }

        /// <summary>
        /// Null and empty strings both hide their button. For example, SetText("Open", "") shows
        /// only the interact row and keeps the panel visible, while SetText(null, null) hides both
        /// buttons and the panel.
        /// </summary>
        public void SetText(string interact, string item)
        {
            interactText.Text = interact;
            itemText.Text = item;

            interactButton.Visible = !string.IsNullOrEmpty(interactText.Text);
            itemButton.Visible = !string.IsNullOrEmpty(itemText.Text);
            this.Visible = interactButton.Visible || itemButton.Visible;
            // Showing or hiding buttons changes the stack's size, so layout is only flagged for
            // recalculation here rather than computed.
            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }
    }
}
