/*
 * Defines a vase item whose fullness is read from the frame shown. It starts on the Empty frame.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
    public class Vase : InventoryItem
    {
        public bool Full
        {
            // The vase is full only while the current sequence is showing sprite frame 1, the
            // single frame of "Full".
            get { return Animation.CurrentSequence.Frames[Animation.CurrentFrame] == 1; }
        }

        public Vase()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("Vase"), 6 * PixGame.PixelScale, 7 * PixGame.PixelScale);
            Animation.AddSequence("Empty", new int[] { 0 });
            Animation.AddSequence("Full", new int[] { 1 });

            Name = "Vase";
            Animation.PlaySequence("Empty");
        }
    }
}
