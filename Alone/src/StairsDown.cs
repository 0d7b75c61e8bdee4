/*
 * Defines downstairs stairs as a door with fixed action text and the "Ladder" sound.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
    public class StairsDown : Door
    {
        public StairsDown()
            : base("StairsDown")
        {
            ActionString = "Go Downstairs";
            DoorSound = "Ladder";
        }
    }
}
