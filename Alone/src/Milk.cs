/*
 * Inventory item named Milk, with a plural name and not divisible.
 */
using AdventureLib;

namespace Alone
{
    public class Milk : InventoryItem
    {
        public Milk()
            : base("Milk")
        {
            Name = "Milk";
            IsNamePlural = true;
            IsDivisible = false;
        }
    }
}
