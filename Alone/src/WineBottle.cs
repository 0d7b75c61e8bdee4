/*
 * Defines the wine bottle as an inventory item with its own "WineBottle" sound.
 */
using AdventureLib;

namespace Alone
{
    public class WineBottle : InventoryItem
    {
        public WineBottle ()
            : base ("WineBottle")
        {
            Sound = "WineBottle";
            Name = "Wine Bottle";
        }
    }
}
