/*
 * Inventory item keyed "BrotherPresent" in its base constructor but displayed as Xmas Present.
 */
using AdventureLib;

namespace Alone
{
    public class BrotherPresent : InventoryItem
    {
        public BrotherPresent()
            : base("BrotherPresent")
        {
            Name = "Xmas Present";
        }
    }
}
