/*
 * Inventory item named Tape, with a plural name and not divisible.
 */
using AdventureLib;

namespace Alone
{
    public class Tape : InventoryItem
    {
        public Tape()
            : base("Tape")
        {
            Name = "Tape";
            IsNamePlural = true;
            IsDivisible = false;
        }
    }
}
