/*
 * Defines the clock key as an inventory item, passing "Key" to the base and naming it.
 */
using AdventureLib;

namespace Alone
{
    public class ClockKey : InventoryItem
    {
        public ClockKey()
            : base("Key")
        {
            Name = "Clock Key";
        }
    }
}
