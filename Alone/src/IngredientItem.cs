/*
 * Carryable ingredient that interacts only with the mixing bowl: using it with the bowl passes its
 * Name to AddIngredient and switches its own frame from Unused to Used.
 */
using PixelEngine;
using AdventureLib;

namespace Alone
{
    public class IngredientItem : AdventureLib.InventoryItem
    {
        /// <summary>
        /// The ingredient string serves as the image key, the display Name and the bowl's
        /// dictionary key. Width and height are unscaled pixels multiplied by PixelScale.
        /// </summary>
        public IngredientItem(string ingredient, int width, int height)
        {
            var image = PixGame.Instance.GetImage(ingredient);
            Animation = new PixAnimation(image, width * PixGame.PixelScale, height * PixGame.PixelScale);
            Animation.AddSequence("Unused", new[] { 0 }, 0, false);
            Animation.AddSequence("Used", new[] { 1 }, 0, false);
            Name = ingredient;
            IsItemInteractable = true;
            IsNamePlural = true;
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
                return "Add " + Name + " to Bowl";
            return null;
        }

        public override void ItemInteract(AdventureLib.InventoryItem item)
        {
            if (item is MixingBowl)
            {
                (item as MixingBowl).AddIngredient(Name);
                // Used plays even when the bowl turns the name down as a repeat or as Rice,
                // because AddIngredient does not report the outcome.
                Animation.PlaySequence("Used");
            }
        }
    }
}
