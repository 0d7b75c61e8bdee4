/*
 * Defines the detergent box as an inventory item, passing "Detergent" to the base.
 */
using AdventureLib;

namespace Alone
{
    public class Detergent : InventoryItem
    {
        public Detergent()
            : base("Detergent")
        {
            Name = "Box of Detergent";
        }
    }
}
