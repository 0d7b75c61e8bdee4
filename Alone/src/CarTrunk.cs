/*
 * Trunk container with Closed and Open frames cut as 7×8-pixel cells from one image; the item
 * offsets and depth set where a stored item sits against the trunk.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
    public class CarTrunk : OpenableContainer
    {
        public CarTrunk()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("CarTrunk"), 7 * PixGame.PixelScale, 8 * PixGame.PixelScale);
            Animation.AddSequence("Closed", new[] { 0 }, 0, false);
            Animation.AddSequence("Open", new[] { 1 }, 0, false);

            ItemXOffset = PixGame.PixelScale;
            ItemYOffset = PixGame.PixelScale * 10;
            ItemDepth = 0.55f;

            Name = "Trunk";
        }
    }
}
