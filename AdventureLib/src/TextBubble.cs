/*
 * Draws a line of text anchored at its bottom centre. SetText replaces the contents, and Draw
 * recomputes the top-left corner from XCenter, YBottom and the text's current size each time, so
 * moving the anchor or changing text needs no extra step.
 */
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using PixelEngine;

namespace AdventureLib
{
    public class TextBubble
    {
        PixText text;

        float xCenter, yBottom;
        public float XCenter
        {
            get { return xCenter; }
            set { this.xCenter = value; }
        }

        public float YBottom
        {
            get { return yBottom; }
            set { this.yBottom = value; }
        }

        public PixColor TextColor
        {
            get { return text.Color; }
            set { text.Color = value; }
        }

        public TextBubble()
        {
            this.text = new PixText() { Depth = 0.01f };
            this.text.SetScene(PixGame.Instance.Scene);
        }

        public void SetText(string newText)
        {
            text.Clear();
            text.Append(newText);
        }

        public void Draw()
        {
            // Example: XCenter 100, YBottom 50 and text 40 wide and 10 high draw at X 80, Y 40.
            text.X = XCenter - text.Width / 2;
            text.Y = YBottom - text.Height;
            text.Draw();
        }

    }
}
