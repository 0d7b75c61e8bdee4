/*
 * Fixed room fixture for one ingredient whose image is "Jar" plus the ingredient name. Using the
 * mixing bowl on it adds that name to the bowl and uses nothing up, so the jar can be used again.
 */
using PixelEngine;
using AdventureLib;

namespace Alone
{
    public class Jar : InteractableEntity
    {
        private string ingredient;

        public Jar(string ingredient)
        {
            this.ingredient = ingredient;

            Image = PixGame.Instance.GetImage("Jar" + ingredient);
            // Raises the depth by 0.01 from its default value.
            Depth += 0.01f;
        }

        public override bool CanItemInteract(AdventureLib.InventoryItem item)
        {
            if (item is MixingBowl)
                return true;
            return false;
        }

        public override string GetItemInteractText(AdventureLib.InventoryItem item)
        {
            if (item is MixingBowl)
                return "Add " + ingredient + " to Bowl";
            return null;
        }

        /// <summary>
        /// Unlike IngredientItem, no frame changes here; repeat adds are handled by the bowl's
        /// duplicate check.
        /// </summary>
        public override void ItemInteract(AdventureLib.InventoryItem item)
        {
            if (item is MixingBowl)
            {
                (item as MixingBowl).AddIngredient(ingredient);
            }
        }
    }
}
