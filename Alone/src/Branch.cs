/*
 * Inventory item passing "Branch" to its base constructor and displaying the name Branch.
 */
using Microsoft.Xna.Framework;
using AdventureLib;
using PixelEngine;

namespace Alone
{
    public class Branch : InventoryItem
    {
        public Branch()
            : base("Branch")
        {
            Name = "Branch";
        }
    }
}
