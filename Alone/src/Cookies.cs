/*
 * Inventory item the Oven creates when baking ends; it has a plural name and is divisible.
 */
using AdventureLib;

namespace Alone
{
    public class Cookies : InventoryItem
    {
        public Cookies()
            : base("Cookies")
        {
            Name = "Cookies";
            IsNamePlural = true;
            IsDivisible = true;
        }
    }
}
