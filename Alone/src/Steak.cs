/*
 * Defines the steak as an inventory item, passing "Steak" to the base.
 */
using AdventureLib;

namespace Alone
{
    public class Steak : InventoryItem
    {
        public Steak()
            : base("Steak")
        {
            Name = "Steak";
        }
    }
}
