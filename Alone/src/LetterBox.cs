/*
 * Draws black bars over the parts of the screen that lie outside a visible rectangle.
 * SetVisibleArea computes up to four bars (left, right, top and bottom) and flags which ones
 * exist. DrawContents then fills each flagged bar by stretching the single white pixel image and
 * tinting it black. The bars are only computed again when SetVisibleArea is called.
 */
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Alone
{
    public class LetterBox : UIElement
    {
        Rectangle visibleArea;

        Rectangle leftRectangle;
        Rectangle rightRectangle;
        Rectangle topRectangle;
        Rectangle bottomRectangle;

        bool haveLeft = false;
        bool haveRight = false;
        bool haveTop = false;
        bool haveBottom = false;

        /// <summary>
        /// Each bar spans the full screen length along one axis and the gap along the other. For
        /// example, with an area at X=40 and width 200 on a 320-wide screen, the left bar is 0..40
        /// and the right bar starts at 240 with width 80.
        /// </summary>
        public void SetVisibleArea(Rectangle visibleArea)
        {
            this.visibleArea = visibleArea;

            // A bar is created only when the area edge lies on screen. An edge at exactly 0 or at
            // the screen size still yields a bar of zero size.
            if (visibleArea.X >= 0)
            {
                haveLeft = true;
                leftRectangle = new Rectangle(0, 0, visibleArea.X, PixGame.Instance.ScreenHeight);
            }

            if (visibleArea.Right <= PixGame.Instance.ScreenWidth)
            {
                haveRight = true;
                rightRectangle = new Rectangle(visibleArea.Right, 0, PixGame.Instance.ScreenWidth - visibleArea.Right, PixGame.Instance.ScreenHeight);
            }

            if (visibleArea.Top >= 0)
            {
                haveTop = true;
                topRectangle = new Rectangle(0, 0, PixGame.Instance.ScreenWidth, visibleArea.Top);
            }

            if (visibleArea.Bottom <= PixGame.Instance.ScreenHeight)
            {
                haveBottom = true;
                bottomRectangle = new Rectangle(0, visibleArea.Bottom, PixGame.Instance.ScreenWidth, PixGame.Instance.ScreenHeight - visibleArea.Bottom);
            }
        }

        protected override void DrawContents()
        {
            if (haveLeft)
            {
                // The white pixel is stretched to fill the rectangle and tinted black, so each bar
                // becomes a solid black block.
                PixGame.Instance.Scene.DrawImageAbsolute(PixGame.Instance.SingleWhitePixelImage, 0, ref leftRectangle, PixColor.Black);
            }

            if (haveRight)
            {
                PixGame.Instance.Scene.DrawImageAbsolute(PixGame.Instance.SingleWhitePixelImage, 0, ref rightRectangle, PixColor.Black);
            }

            if (haveTop)
            {
                PixGame.Instance.Scene.DrawImageAbsolute(PixGame.Instance.SingleWhitePixelImage, 0, ref topRectangle, PixColor.Black);
            }

            if (haveBottom)
            {
                PixGame.Instance.Scene.DrawImageAbsolute(PixGame.Instance.SingleWhitePixelImage, 0, ref bottomRectangle, PixColor.Black);
            }
        }
    }
}
