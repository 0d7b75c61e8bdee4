/*
 * Defines the comic book as an inventory item, passing "ComicBook" to the base.
 */
using AdventureLib;

namespace Alone
{
    public class ComicBook : InventoryItem
    {
        public ComicBook()
            : base("ComicBook")
        {
            Name = "Comic Book";
        }
    }
}
