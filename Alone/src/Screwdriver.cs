/*
 * Defines the screwdriver as an inventory item, passing "Screwdriver" to the base.
 */
using AdventureLib;

namespace Alone
{
    public class Screwdriver : InventoryItem
    {
        public Screwdriver()
            : base("Screwdriver")
        {
            Name = "Screwdriver";
        }
    }
}
