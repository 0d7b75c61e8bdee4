/*
 * Inventory item passing "Wrench" to its base constructor and named Wrench.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
    public class Wrench : InventoryItem
    {
        public Wrench()
            : base("Wrench")
        {
            Name = "Wrench";
        }
    }
}
