// Stand-in for the maker's PixelEngine: the user interface tree, its layout, drawing, input,
// touch and gesture handling, dialogs and menus.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public enum EHorizontalAlignment { Left, Center, Right, Stretch, Centered = Center }

    public enum EVerticalAlignment { Top, Center, Bottom, Stretch }

    /// <summary>A rectangle of the interface; sizes are screen pixels, 0 meaning "fit the contents".</summary>
    public class UIElement
    {
        private static float drawAlpha = 1f;

        public float Width { get; set; }
        public float Height { get; set; }
        public float HorizontalPadding { get; set; }
        public float VerticalPadding { get; set; }
        public EHorizontalAlignment HorizontalAlignment { get; set; } = EHorizontalAlignment.Center;
        public EVerticalAlignment VerticalAlignment { get; set; } = EVerticalAlignment.Center;
        public bool Visible { get; set; } = true;
        public float Alpha { get; set; } = 1f;
        public PixColor BackgroundColor { get; set; } = PixColor.Transparent;

        /// <summary>Where layout placed it, in screen pixels.</summary>
        public Rectangle Bounds { get; protected set; }

        /// <summary>The elements inside this one, front last.</summary>
        public virtual IEnumerable<UIElement> Elements { get { yield break; } }

        /// <summary>The size this element wants, padding included.</summary>
        public Vector2 Measure()
        {
            Vector2 content = MeasureContents();
            return new Vector2(Width > 0 ? Width : content.X + HorizontalPadding * 2, Height > 0 ? Height : content.Y + VerticalPadding * 2);
        }

        protected virtual Vector2 MeasureContents()
        {
            return Vector2.Zero;
        }

        /// <summary>Places the element inside the slot by its alignment.</summary>
        public void Arrange(Rectangle slot)
        {
            Vector2 size = Measure();
            int w = HorizontalAlignment == EHorizontalAlignment.Stretch ? slot.Width : (int)Math.Min(size.X, slot.Width);
            int h = VerticalAlignment == EVerticalAlignment.Stretch ? slot.Height : (int)Math.Min(size.Y, slot.Height);
            int x = slot.X, y = slot.Y;
            if (HorizontalAlignment == EHorizontalAlignment.Center) x += (slot.Width - w) / 2;
            if (HorizontalAlignment == EHorizontalAlignment.Right) x += slot.Width - w;
            if (VerticalAlignment == EVerticalAlignment.Center) y += (slot.Height - h) / 2;
            if (VerticalAlignment == EVerticalAlignment.Bottom) y += slot.Height - h;
            Bounds = new Rectangle(x, y, w, h);
            ArrangeContents(new Rectangle(x + (int)HorizontalPadding, y + (int)VerticalPadding, w - (int)HorizontalPadding * 2, h - (int)VerticalPadding * 2));
        }

        protected virtual void ArrangeContents(Rectangle area) { }

        public void Draw()
        {
            if (!Visible)
            {
                return;
            }
            float outer = drawAlpha;
            drawAlpha *= Alpha;
            if (BackgroundColor.A > 0)
            {
                Rectangle bounds = Bounds;
                DrawRectangle(ref bounds, BackgroundColor);
            }
            DrawContents();
            foreach (var element in Elements)
            {
                element.Draw();
            }
            drawAlpha = outer;
        }

        protected virtual void DrawContents() { }

        /// <summary>Fills a rectangle of the screen with a colour, faded by the alpha of the elements around it.</summary>
        protected void DrawRectangle(ref Rectangle area, PixColor color)
        {
            color.A *= drawAlpha;
            PixGame.Instance.Scene.DrawImageAbsolute(PixGame.Instance.SingleWhitePixelImage, -1, ref area, color);
        }

        protected void DrawText(PixFont font, string text, float x, float y, PixColor color)
        {
            color.A *= drawAlpha;
            PixGame.Instance.Scene.DrawText(font, text, x, y, color, -1, true);
        }

        protected void DrawImage(PixImage image, Rectangle destination)
        {
            var color = PixColor.White;
            color.A *= drawAlpha;
            PixGame.Instance.Scene.DrawImageAbsolute(image, -1, ref destination, color);
        }

        /// <summary>The four strips of the given thickness along the element's edges.</summary>
        protected Rectangle[] Edges(int thickness)
        {
            var bounds = Bounds;
            return new[]
            {
                new Rectangle(bounds.X, bounds.Y, bounds.Width, thickness),
                new Rectangle(bounds.X, bounds.Bottom - thickness, bounds.Width, thickness),
                new Rectangle(bounds.X, bounds.Y, thickness, bounds.Height),
                new Rectangle(bounds.Right - thickness, bounds.Y, thickness, bounds.Height),
            };
        }

        public virtual void HandleInput(PixInputManager inputManager) { }

        public virtual bool HandleTouch(PixTouch touch) { return false; }

        public virtual bool HandleGesture(PixGesture gesture) { return false; }

        /// <summary>Offers a touch to the visible elements under it, front first, then to this one.</summary>
        public bool RouteTouch(PixTouch touch, bool anywhere)
        {
            if (!Visible)
            {
                return false;
            }
            var inside = Bounds.Contains((int)touch.Position.X, (int)touch.Position.Y);
            var elements = new List<UIElement>(Elements);
            for (int i = elements.Count - 1; i >= 0; i--)
            {
                if (elements[i].RouteTouch(touch, anywhere))
                {
                    return true;
                }
            }
            return (inside || anywhere) && HandleTouch(touch);
        }

        public bool RouteGesture(PixGesture gesture)
        {
            if (!Visible || !Bounds.Contains((int)gesture.Position.X, (int)gesture.Position.Y))
            {
                return false;
            }
            var elements = new List<UIElement>(Elements);
            for (int i = elements.Count - 1; i >= 0; i--)
            {
                if (elements[i].RouteGesture(gesture))
                {
                    return true;
                }
            }
            return HandleGesture(gesture);
        }
    }

    /// <summary>An element that holds one other.</summary>
    public class UIElementWrapper : UIElement
    {
        public UIElement Child { get; set; }

        public override IEnumerable<UIElement> Elements
        {
            get { if (Child != null) yield return Child; }
        }

        protected override Vector2 MeasureContents()
        {
            return Child != null && Child.Visible ? Child.Measure() : Vector2.Zero;
        }

        protected override void ArrangeContents(Rectangle area)
        {
            if (Child != null) Child.Arrange(area);
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            if (Child != null) Child.HandleInput(inputManager);
        }
    }

    /// <summary>Children laid over each other, each placed by its own alignment in the whole area.</summary>
    public class Dock : UIElement
    {
        public List<UIElement> Children { get; private set; } = new List<UIElement>();

        public override IEnumerable<UIElement> Elements { get { return Children.ToArray(); } }

        protected override Vector2 MeasureContents()
        {
            Vector2 size = Vector2.Zero;
            foreach (var child in Children)
            {
                if (child.Visible) size = Vector2.Max(size, child.Measure());
            }
            return size;
        }

        protected override void ArrangeContents(Rectangle area)
        {
            foreach (var child in Children)
            {
                child.Arrange(area);
            }
        }
    }

    /// <summary>Visible children one under another.</summary>
    public class VerticalStack : Dock
    {
        protected override Vector2 MeasureContents()
        {
            Vector2 size = Vector2.Zero;
            foreach (var child in Children)
            {
                if (!child.Visible) continue;
                Vector2 childSize = child.Measure();
                size = new Vector2(Math.Max(size.X, childSize.X), size.Y + childSize.Y);
            }
            return size;
        }

        protected override void ArrangeContents(Rectangle area)
        {
            int y = area.Y;
            foreach (var child in Children)
            {
                if (!child.Visible) continue;
                int h = (int)child.Measure().Y;
                child.Arrange(new Rectangle(area.X, y, area.Width, h));
                y += h;
            }
        }
    }

    /// <summary>Visible children side by side.</summary>
    public class HorizontalStack : Dock
    {
        protected override Vector2 MeasureContents()
        {
            Vector2 size = Vector2.Zero;
            foreach (var child in Children)
            {
                if (!child.Visible) continue;
                Vector2 childSize = child.Measure();
                size = new Vector2(size.X + childSize.X, Math.Max(size.Y, childSize.Y));
            }
            return size;
        }

        protected override void ArrangeContents(Rectangle area)
        {
            int x = area.X;
            foreach (var child in Children)
            {
                if (!child.Visible) continue;
                int w = (int)child.Measure().X;
                child.Arrange(new Rectangle(x, area.Y, w, area.Height));
                x += w;
            }
        }
    }

    public class TextBlock : UIElement
    {
        private PixFont font;

        public string Text { get; set; }
        public PixColor TextColor { get; set; } = PixColor.White;

        public PixFont Font
        {
            get { return font ?? PixGame.Instance.DefaultFont; }
            set { font = value; }
        }

        public TextBlock() { }

        public TextBlock(string text) { Text = text; }

        protected override Vector2 MeasureContents()
        {
            return Font.MeasureString(Text);
        }

        protected override void DrawContents()
        {
            if (!string.IsNullOrEmpty(Text))
            {
                DrawText(Font, Text, Bounds.X + HorizontalPadding, Bounds.Y + VerticalPadding, TextColor);
            }
        }
    }

    public class ImageElement : UIElement
    {
        public PixImage Image { get; set; }

        public ImageElement() { }

        public ImageElement(PixImage image) { Image = image; }

        public ImageElement(string imageName) : this(PixGame.Instance.GetImage(imageName)) { }

        protected override Vector2 MeasureContents()
        {
            return Image == null ? Vector2.Zero : new Vector2(Image.Width, Image.Height);
        }

        protected override void DrawContents()
        {
            if (Image != null)
            {
                DrawImage(Image, new Rectangle(Bounds.X + (int)HorizontalPadding, Bounds.Y + (int)VerticalPadding, Image.Width, Image.Height));
            }
        }
    }

    /// <summary>A button that holds the input of its name down while it is touched.</summary>
    public class TouchButton : UIElementWrapper
    {
        private static List<TouchButton> held = new List<TouchButton>();
        private int touchID = -1;

        public string Name { get; private set; }
        public bool Pressed { get; private set; }

        public TouchButton(string name)
        {
            Name = name;
        }

        protected virtual void PressedChanged() { }

        /// <summary>A tap on the button is the button's, not the game's behind it.</summary>
        public override bool HandleGesture(PixGesture gesture) { return true; }

        /// <summary>Lets go of the buttons a finger holds, also those no longer on screen or taking input.</summary>
        public static void Release(int touchID)
        {
            foreach (var button in held.ToArray())
            {
                if (button.touchID == touchID)
                {
                    button.touchID = -1;
                    button.SetPressed(false);
                }
            }
        }

        private void SetPressed(bool pressed)
        {
            if (Pressed != pressed)
            {
                Pressed = pressed;
                if (pressed) held.Add(this); else held.Remove(this);
                PixGameBase.InputManager.SetTouchDown(Name, pressed);
                PressedChanged();
            }
        }

        public override bool HandleTouch(PixTouch touch)
        {
            bool inside = Bounds.Contains((int)touch.Position.X, (int)touch.Position.Y);
            switch (touch.TouchState)
            {
                case EPixTouchState.Pressed:
                    if (!inside) return false;
                    touchID = touch.TouchID;
                    SetPressed(true);
                    return true;
                case EPixTouchState.Moved:
                    if (touch.TouchID != touchID) return false;
                    SetPressed(inside);
                    return true;
                default:
                    if (touch.TouchID != touchID) return false;
                    touchID = -1;
                    SetPressed(false);
                    return true;
            }
        }
    }

    /// <summary>A touch button showing a line of text.</summary>
    public class TextTouchButton : TouchButton
    {
        public static float DefaultTextHorizontalPadding { get { return PixGameBase.PixelScale * 3; } }
        public static float DefaultTextVerticalPadding { get { return PixGameBase.PixelScale * 2; } }

        public TextTouchButton(string name, string text) : base(name)
        {
            Child = new TextBlock(text) { HorizontalPadding = DefaultTextHorizontalPadding, VerticalPadding = DefaultTextVerticalPadding };
            BackgroundColor = new PixColor(0f, 0f, 0f, 0.5f);
        }

        protected override void PressedChanged()
        {
            BackgroundColor = Pressed ? new PixColor(1f, 1f, 1f, 0.5f) : new PixColor(0f, 0f, 0f, 0.5f);
        }
    }

    /// <summary>A touch button with a border around its contents.</summary>
    public class BorderedTouchButton : TouchButton
    {
        public BorderedTouchButton(string name, UIElement contents) : base(name)
        {
            Child = contents;
            BackgroundColor = new PixColor(0f, 0f, 0f, 0.6f);
        }

        protected override void DrawContents()
        {
            var color = Pressed ? PixColor.Orange : PixColor.White;
            foreach (var edge in Edges(Math.Max(1, PixGameBase.PixelScale / 2)))
            {
                var area = edge;
                DrawRectangle(ref area, color);
            }
        }
    }

    /// <summary>One way out of a dialog: the input of ButtonName, or a touch of its button.</summary>
    public class DialogInput
    {
        public string Text { get; set; }
        public string ButtonName { get; set; }
        public Action Action { get; set; }
        public bool CloseOnInput { get; set; }
        /// <summary>Acts when the input is let go rather than when it goes down.</summary>
        public bool WaitForRelease { get; set; }
    }

    /// <summary>A framed panel with contents and a row of input buttons.</summary>
    public class InputDialog : UIElementWrapper
    {
        private VerticalStack panel = new VerticalStack();
        private HorizontalStack buttons = new HorizontalStack() { VerticalPadding = PixGameBase.PixelScale * 2 };
        private List<DialogInput> inputs = new List<DialogInput>();
        private PixImage outline;

        public Action CloseAction { get; set; }

        public InputDialog() : this(null) { }

        public InputDialog(PixImage outline)
        {
            this.outline = outline;
            HorizontalPadding = VerticalPadding = PixGameBase.PixelScale * 4;
            BackgroundColor = new PixColor(0.1f, 0.1f, 0.2f, 0.95f);
            panel.Children.Add(new UIElement());
            panel.Children.Add(buttons);
            Child = panel;
        }

        public InputDialog(PixImage outline, UIElement contents, params DialogInput[] inputs) : this(outline)
        {
            SetContents(contents);
            foreach (var input in inputs)
            {
                AddInput(input);
            }
        }

        public void SetContents(UIElement contents)
        {
            panel.Children[0] = contents;
        }

        public void AddInput(DialogInput input)
        {
            inputs.Add(input);
            buttons.Children.Add(new TextTouchButton(input.ButtonName, input.Text) { HorizontalPadding = PixGameBase.PixelScale });
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            base.HandleInput(inputManager);
            foreach (var input in inputs.ToArray())
            {
                if (input.WaitForRelease ? inputManager.WasReleased(input.ButtonName) : inputManager.WasClicked(input.ButtonName))
                {
                    if (input.Action != null) input.Action();
                    if (input.CloseOnInput && CloseAction != null) CloseAction();
                    break;
                }
            }
        }

        protected override void DrawContents()
        {
            if (outline != null)
            {
                foreach (var edge in Edges(PixGameBase.PixelScale))
                {
                    DrawImage(outline, edge);
                }
            }
        }
    }

    /// <summary>One choice of a game menu.</summary>
    public class GameMenuItem
    {
        public UIElement UIElement { get; private set; }
        public TextBlock TextBlock { get; private set; }
        public Action Action { get; set; }

        public GameMenuItem(string text, Action action)
        {
            TextBlock = new TextBlock(text) { VerticalPadding = PixGameBase.PixelScale };
            UIElement = new MenuItemElement(this) { Child = TextBlock };
            Action = action;
        }

        private class MenuItemElement : UIElementWrapper
        {
            private GameMenuItem item;

            public MenuItemElement(GameMenuItem item) { this.item = item; }

            public override bool HandleTouch(PixTouch touch)
            {
                bool inside = Bounds.Contains((int)touch.Position.X, (int)touch.Position.Y);
                if (inside && touch.TouchState == EPixTouchState.Released && item.Menu != null)
                {
                    item.Menu.Activate(item);
                }
                return inside;
            }
        }

        internal GameMenu Menu { get; set; }
    }

    /// <summary>A list of choices: up and down select among the visible ones, select runs one, back runs BackAction.</summary>
    public class GameMenu : VerticalStack
    {
        private List<GameMenuItem> items = new List<GameMenuItem>();

        public int SelectedIndex { get; private set; }
        public Action BackAction { get; set; }

        public GameMenu()
        {
            BackgroundColor = new PixColor(0.1f, 0.1f, 0.2f, 0.9f);
            HorizontalPadding = VerticalPadding = PixGameBase.PixelScale * 4;
        }

        public void AddItem(GameMenuItem item)
        {
            item.Menu = this;
            items.Add(item);
            Children.Add(item.UIElement);
        }

        public void SelectIndex(int index, bool playSound = true)
        {
            SelectedIndex = index;
            for (int i = 0; i < items.Count; i++)
            {
                items[i].TextBlock.TextColor = i == index ? PixColor.Orange : PixColor.White;
            }
            if (playSound)
            {
                PixGameBase.Instance.PlaySound("MenuSelect");
            }
        }

        private void Move(int step)
        {
            int index = SelectedIndex;
            do
            {
                index = (index + step + items.Count) % items.Count;
            }
            while (!items[index].UIElement.Visible && index != SelectedIndex);
            SelectIndex(index);
        }

        internal void Activate(GameMenuItem item)
        {
            SelectIndex(items.IndexOf(item), false);
            if (item.Action != null) item.Action();
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            if (inputManager.WasClicked("MenuDown")) Move(1);
            else if (inputManager.WasClicked("MenuUp")) Move(-1);
            else if (inputManager.WasClicked("MenuSelect")) Activate(items[SelectedIndex]);
            else if (inputManager.WasClicked("MenuBack") && BackAction != null) BackAction();
        }
    }

    /// <summary>The root of the interface: the whole screen, laid out again when asked, and the stack of elements taking input.</summary>
    public class PixUserInterface : Dock
    {
        private Stack<UIElement> activeInput = new Stack<UIElement>();
        private UIElement activeAtPress;

        public bool NeedLayoutUpdate { get; set; } = true;

        public UIElement ActiveInputElement { get { return activeInput.Count > 0 ? activeInput.Peek() : null; } }

        public PixUserInterface()
        {
            HorizontalAlignment = EHorizontalAlignment.Stretch;
            VerticalAlignment = EVerticalAlignment.Stretch;
        }

        public void PushActiveInputElement(UIElement element) { activeInput.Push(element); }

        public void PopActiveInputElement()
        {
            if (activeInput.Count > 0) activeInput.Pop();
        }

        public void UpdateLayout()
        {
            if (NeedLayoutUpdate)
            {
                NeedLayoutUpdate = false;
                Arrange(new Rectangle(0, 0, PixGame.Instance.ScreenWidth, PixGame.Instance.ScreenHeight));
            }
        }

        /// <summary>
        /// The element taking input gets the touch first, then the rest of the screen while nothing takes input.
        /// A finger let go also lets go of the buttons it pressed.
        /// </summary>
        public void Touch(PixTouch touch)
        {
            UpdateLayout();
            var active = ActiveInputElement;
            if (touch.TouchState == EPixTouchState.Pressed)
            {
                activeAtPress = active;
            }
            if (active != null)
            {
                active.RouteTouch(touch, touch.TouchState != EPixTouchState.Pressed);
            }
            else
            {
                RouteTouch(touch, touch.TouchState != EPixTouchState.Pressed);
            }
            if (touch.TouchState == EPixTouchState.Released || touch.TouchState == EPixTouchState.Cancelled)
            {
                TouchButton.Release(touch.TouchID);
            }
        }

        /// <summary>A tap goes where its press went: none once the element taking input changed since the press.</summary>
        public void Gesture(PixGesture gesture)
        {
            UpdateLayout();
            var active = ActiveInputElement;
            if (active != activeAtPress)
            {
                return;
            }
            if (active != null)
            {
                active.RouteGesture(gesture);
            }
            else
            {
                RouteGesture(gesture);
            }
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            var active = ActiveInputElement;
            if (active != null) active.HandleInput(inputManager);
        }
    }
}
