/*
 * Defines the pyjamas item with Dirty and Clean frames and a separate Wet flag. Cleanliness is
 * read from the frame shown, not stored.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
    public class Pyjamas : InventoryItem
    {
        bool wet;

        public bool Wet
        {
            get { return wet; }
            set { wet = value; }
        }

        public bool Clean
        {
            // The item is clean only while the current sequence's current frame is sprite frame 1,
            // which is the single frame of the "Clean" sequence.
            get { return Animation.CurrentSequence.Frames[Animation.CurrentFrame] == 1; }
        }

        public Pyjamas ()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("Pyjamas"), 7 * PixGame.PixelScale, 4 * PixGame.PixelScale);
            Animation.AddSequence("Dirty", new int[] {0});
            Animation.AddSequence("Clean", new int[] {1});
            Animation.PlaySequence("Dirty");

            Name = "Dirty Pyjamas";
            IsNamePlural = true;
            Wet = false;
        }
    }
}
