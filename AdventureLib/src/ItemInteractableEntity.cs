namespace AdventureLib
{
    /// <summary>
    /// Base for targets that accept an inventory item; by default it accepts none and has no action
    /// text.
    /// </summary>
    public class ItemInteractableEntity : InteractableEntity
    {

        public virtual bool CanItemInteract(InventoryItem item)
        {
            return false;
        }

        /// <summary>
        /// return the text corresponding to the action: "eat fish"
        /// </summary>
        public virtual string GetItemInteractText(InventoryItem item)
        {
            return null;
        }

        /// <summary>
        /// return true if interacts with item
        /// </summary>
        public virtual bool ItemInteract(InventoryItem item)
        {
            return false;
        }

    }
}
