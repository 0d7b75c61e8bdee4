/*
 * Inventory item the Oven puts in place of a finished mixing bowl; it has a plural name and is not
 * divisible.
 */
using AdventureLib;

namespace Alone
{
    public class CookieDough : InventoryItem
    {
        public CookieDough()
            : base("CookieDough")
        {
            Name = "Cookie Dough";
            IsNamePlural = true;
            IsDivisible = false;
        }
    }
}
