/*
 * Builds a bed room object with two single-frame sequences from one image: Default shows frame 0
 * and MomInBed shows frame 1, each 22×14 scaled pixels.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
    public class BedParents : RoomObject
    {
        public BedParents()
        {
            var image = PixGame.Instance.GetImage("BedParents");
            Animation = new PixAnimation(image, PixGame.PixelScale * 22, PixGame.PixelScale * 14);
            Animation.AddSequence("Default", new[] { 0 }, 0, false);
            Animation.AddSequence("MomInBed", new[] { 1 }, 0, false);
        }
    }
}
