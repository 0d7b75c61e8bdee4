/*
 * Inventory item keyed "XmasLight" in its base constructor and displayed as Xmas Light.
 */
using AdventureLib;

namespace Alone
{
    public class XmasLight : InventoryItem
    {
        public XmasLight()
            : base("XmasLight")
        {
            Name = "Xmas Light";
        }
    }
}
