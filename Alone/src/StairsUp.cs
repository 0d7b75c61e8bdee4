using AdventureLib;
using PixelEngine;

namespace Alone
{
    /// <summary>
    /// Defines upstairs stairs as a door with fixed action text and the "Ladder" sound.
    /// </summary>
    public class StairsUp : Door
    {
        public StairsUp()
            : base("StairsUp")
        {
            ActionString = "Go Upstairs";
            DoorSound = "Ladder";
        }
    }
}
