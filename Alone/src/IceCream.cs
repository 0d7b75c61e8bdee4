/*
 * Defines the ice cream as a plural-named inventory item that is marked as not divisible.
 */
using AdventureLib;

namespace Alone
{
    public class IceCream : InventoryItem
    {
        public IceCream ()
            : base ("IceCream")
        {
            Name = "Ice Cream";
            IsNamePlural = true;
            IsDivisible = false;
        }
    }
}
