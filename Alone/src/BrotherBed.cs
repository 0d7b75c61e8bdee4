/*
 * Sets up the brother's bed images: an empty frame, a single in-bed frame, and a sleeping sequence
 * alternating two frames every 0.15 seconds; nothing here plays them.
 */
using PixelEngine;
using AdventureLib;

namespace Alone
{
    public class BrotherBed : InteractableEntity
    {
        public BrotherBed()
            : base()
        {
            PixImage img = PixGame.Instance.GetImage("BrotherBed");
            Animation = new PixAnimation(img, PixGame.PixelScale * 19, PixGame.PixelScale * 13);

            Animation.AddSequence("Default", new int[] { 0 }, 0f, false);

            Animation.AddSequence("BrotherInBed", new int[] { 1 }, 0f, false);
            Animation.AddSequence("BrotherAsleep", new int[] { 1, 2 }, 0.15f, false);
        }

    }
}
