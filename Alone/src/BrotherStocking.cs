/*
 * Inventory item keyed "BrotherStocking" in its base constructor and displayed as Stocking.
 */
using AdventureLib;

namespace Alone
{
    public class BrotherStocking : InventoryItem
    {
        public BrotherStocking()
            : base("BrotherStocking")
        {
            Name = "Stocking";
        }
    }
}
