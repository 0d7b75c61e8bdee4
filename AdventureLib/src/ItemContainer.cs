/*
 * Holds at most one InventoryItem. The item is accepted only when open, unless forced. Placing an
 * item freezes its physics, saves its depth, lifts it to ItemDepth, positions it on the container
 * and adds it to the game. The saved depth is restored on removal. Open, Item and oldItemDepth are
 * the shared state that AddItem, RemoveItem and PlaceItem keep consistent.
 */
using System;

namespace AdventureLib
{
    public class ItemContainer : ItemInteractableEntity
    {
        public virtual bool Open { get; set; }

        public InventoryItem Item { get; set; }
        public int MaxItemSize { get; set; }

        public float ItemXOffset { get; set; }
        public float ItemYOffset { get; set; }
        public float ItemDepth { get; set; }

        public Action OnAddItem { get; set; }

        private float oldItemDepth;

        public ItemContainer()
        {
            Open = false;
            MaxItemSize = 1;
            ItemDepth = 0.35f;
        }

        public override bool CanItemInteract(InventoryItem item)
        {
            // Does not check size, so an oversized item is offered and then refused by AddItem
            // with "That won't fit!".
            return Open && Item == null;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            return "Place " + item.Name;
        }

        public override bool ItemInteract(InventoryItem item)
        {
            return AddItem(item, false);
        }

        /// <summary>
        /// Checks run in order: occupied, then too large, then closed. A forced add to a closed
        /// container stores the item and saves its depth, but does not position it or add it to the
        /// game.
        /// </summary>
        public virtual bool AddItem(InventoryItem item, bool force)
        {
            if (Item != null)
                return false;

            if (item.Size > MaxItemSize)
            {
                AdventureGame.Instance.Player.SayText("That won't fit!", 2f);
                return false;
            }

            if (!Open)
            {
                if (force)
                {
                    oldItemDepth = item.Depth;
                    Item = item;
                    Item.Container = this;
                    return true;
                }
                return false;
            }
            else
            {
                // Placing the item the player holds empties the player's hand and plays the item's
                // sound.
                if (AdventureGame.Instance.Player != null && AdventureGame.Instance.Player.Item == item)
                {
                    AdventureGame.Instance.Player.Item = null;
                    Game.PlaySound(item.Sound);
                }
                Item = item;
                PlaceItem();
                // OnAddItem fires only for adds to an open container, never for forced adds to a
                // closed one.
                if (OnAddItem != null)
                    OnAddItem();
                return true;
            }

        }

        public virtual bool RemoveItem(bool force)
        {
            if (!Open && !force)
            {
                return false;
            }

            // Requires Item to be non-null; restores the depth saved when it was stored or placed.
            Item.Depth = oldItemDepth;
            Item.Container = null;
            Item = null;
            return true;
        }

        protected void PlaceItem()
        {
            Item.Container = this;
            Item.Gravity = 0f;
            Item.DX = 0f;
            Item.DY = 0f;
            oldItemDepth = Item.Depth;
            Item.Depth = ItemDepth;
            Item.X = X + ItemXOffset;
            // Aligns the item's bottom with the container's top, shifted by the offsets.
            Item.Y = Y - Item.Height + ItemYOffset;
            Game.AddObject(Item);
        }
    }
}
