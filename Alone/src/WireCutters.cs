/*
 * Inventory item displayed as Wire Cutters, with a plural name and divisible.
 */
using AdventureLib;

namespace Alone
{
    public class WireCutters : InventoryItem
    {
        public WireCutters()
            : base("WireCutters")
        {
            Name = "Wire Cutters";
            IsNamePlural = true;
            IsDivisible = true;
        }
    }
}
