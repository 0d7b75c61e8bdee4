/*
 * Extends the single-item container with an open/closed toggle that drives the animation. It shows
 * the stored item on opening and removes it from the game on closing, while keeping the reference.
 */
using PixelEngine;

namespace AdventureLib
{
    public class OpenableContainer : ItemContainer
    {
        public string Name { get; set; }
        public string OpenAnimationSequence { get; set; }
        public string ClosedAnimationSequence { get; set; }

        public override string ActionString
        {
            get
            {
                // The label follows the current state, for example "Open Chest" or "Close Chest".
                return (Open ? "Close" : "Open") + " " + Name;
            }
        }

        public OpenableContainer()
        {
            OpenAnimationSequence = "Open";
            ClosedAnimationSequence = "Closed";
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            // A closed container offers no item action.
            if (!Open) return null;

            return "Put " + item.Name + " in " + Name;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            Animation.PlaySequence(ClosedAnimationSequence);
        }

        public override void Interact(PixEntity entity)
        {
            base.Interact(entity);
            if (Open)
            {
                CloseContainer();
            }
            else
            {
                OpenContainer();
            }

            Game.PlaySound("Click");
        }

        public virtual void OpenContainer()
        {
            Animation.PlaySequence(OpenAnimationSequence);

            if (Item != null)
            {
                // The item is placed before Open becomes true; placing re-adds it to the game at
                // the container's spot.
                PlaceItem();
            }

            Open = true;
        }

        public virtual void CloseContainer()
        {
            Animation.PlaySequence(ClosedAnimationSequence);

            if (Item != null)
            {
                // Only the game object is removed; Item still refers to the item, so opening again
                // brings it back.
                Game.RemoveObject(Item);
            }

            Open = false;
        }

    }
}
