/*
 * Scrolls a block of credit lines up from the bottom of the screen. When the text has fully left
 * the top, it removes itself and shows the game over screen. The text object is held privately, so
 * its scene and its drawing are forwarded from this object.
 */
using AdventureLib;
using PixelEngine;
using System;
using System.Linq;

namespace Alone
{
    public class ScrollingCredits : PixObject
    {
        PixText creditText;

        public float ScrollSpeed { get; set; }

        public string[] Credits
        {
            set
            {
                // Each credit becomes its own line, and assigning the property again appends to
                // the existing text.
                foreach (String s in value)
                {
                    creditText.Append(s);
                    creditText.Append('\n');
                }
            }
        }

        public ScrollingCredits()
        {
            creditText = new PixText();
            creditText.Depth = 0.1f;
            ScrollSpeed = 30;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            creditText.X = PixGame.Instance.ScreenWidth * .1f;
            // The text starts 10% in from the left and just below the bottom edge.
            creditText.Y = PixGame.Instance.ScreenHeight;
        }

        public override void SetScene(PixScene scene)
        {
            base.SetScene(scene);
            creditText.SetScene(scene);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // The offset comes from elapsed time. At the default speed of 30, a 0.5 second frame
            // moves the text up by 15.
            creditText.Y -= secondsElapsed * ScrollSpeed;

            // The text counts as gone only when its bottom edge passes above the screen top, that
            // is when Y is less than minus its height.
            if (creditText.Y < -creditText.Height)
            {
                PixGame.Instance.RemoveObject(this);
                AloneGame.Instance.ShowGameOver();
            }
        }

        public override void Draw()
        {
            base.Draw();
            creditText.Draw();
        }
    }
}
