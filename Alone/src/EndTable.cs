/*
 * An open item container for an end table whose collision depends on its contents. Placing an item
 * turns collision off, and removing it turns collision back on.
 */
using PixelEngine;
using AdventureLib;

namespace Alone
{
    public class EndTable : ItemContainer
    {
        public EndTable()
            : base()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("EndTable"), 15 * PixGame.PixelScale, 7 * PixGame.PixelScale);
            Animation.AddSequence("Stand", new int[] { 0 }, 0f, false);
            Open = true;
            // Offsets are art pixels times PixelScale: 4 right and 1 down from the table's
            // position.
            ItemXOffset = 4 * PixGame.PixelScale;
            ItemYOffset = PixGame.PixelScale;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            return "Put " + item.Name + " on table";
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            Animation.PlaySequence("Stand");
        }

        /// <summary>
        /// Collision changes only when the base add succeeds; a refused add leaves the table as it
        /// was.
        /// </summary>
        public override bool AddItem(InventoryItem item, bool force)
        {
            if (base.AddItem(item, force))
            {
                CollisionEnabled = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Mirrors AddItem: collision is restored only when the base removal reports success.
        /// </summary>
        public override bool RemoveItem(bool force)
        {
            if (base.RemoveItem(force))
            {
                CollisionEnabled = true;
                return true;
            }
            return false;
        }
    }
}
