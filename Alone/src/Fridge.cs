/*
 * Defines the fridge as an openable container with a two-frame closed and open sprite, and the
 * offset at which held items are placed.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
    public class Fridge : OpenableContainer
    {
        public Fridge()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("Fridge"), 15 * PixGame.PixelScale, 18 * PixGame.PixelScale);
            Animation.AddSequence("Closed", new int[]{0});
            Animation.AddSequence("Open", new int[]{1});

            // Items inside sit 2 pixels right and 10 pixels down from the fridge origin, scaled by
            // PixelScale.
            ItemXOffset = PixGame.PixelScale * 2;
            ItemYOffset = PixGame.PixelScale * 10;

            Name = "Fridge";
        }
    }
}
