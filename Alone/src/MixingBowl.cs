/*
 * Collects ingredient names for cookie dough. Names arrive from jars, from ingredient items used
 * on the bowl, and from items the bowl is used on. Rice and repeated names are refused with a
 * spoken line. A new name is stored and confirmed aloud, and once four distinct names are stored
 * the bowl renames itself Cookie Dough. The Oven accepts it only when HaveAllIngredients is true.
 */
using System;
using System.Collections.Generic;
using PixelEngine;
using AdventureLib;

namespace Alone
{
    public class MixingBowl : InventoryItem
    {
        /// <summary>
        /// Only the keys matter; every stored value is true.
        /// </summary>
        private Dictionary<string, bool> ingredients = new Dictionary<string, bool>();

        public bool HaveAllIngredients
        {
            get
            {
                // True exactly when four distinct names have been stored.
                return ingredients.Count == 4;
            }
        }

        public MixingBowl() : base("MixingBowl")
        {
            Name = "Mixing Bowl";
            IsItemInteractable = true;
        }

        public void AddIngredient(string ingredientName)
        {
            // Rice is answered with a line and never stored, so it cannot count toward the four.
            if (ingredientName == "Rice")
                AdventureGameState.Instance.Player.SayText("Rice? In cookies?\nI don't think so!", 2);
            else
            {
                if (ingredients.ContainsKey(ingredientName))
                {
                    AdventureGameState.Instance.Player.SayText("I've already added\nthe " + ingredientName + ".", 2);
                }
                else
                {
                    ingredients[ingredientName] = true;
                    // When this name completes the set, the completion line is passed as the
                    // callback of the check line so it is spoken after it.
                    Action after = HaveAllIngredients ? () =>
                    {
                        AdventureGameState.Instance.Player.SayText("That's all of\nthe ingredients!", 2);
                    } : (Action)null;
                    AdventureGameState.Instance.Player.SayText(ingredientName + ", check!", 2, after);
                    PixGame.Instance.PlaySound("Click", Volume);
                    if (HaveAllIngredients)
                    {
                        // Renames the bowl on completion, for example after Flour, Sugar and two
                        // other names.
                        Name = "Cookie Dough";
                        IsNamePlural = false;
                    }
                }
            }
        }

        public override bool CanItemInteract(InventoryItem item)
        {
            if (item is IngredientItem)
                return true;
            return false;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            if (item is IngredientItem)
                return "Add " + item.Name + " to Bowl";
            return null;
        }

        public override void ItemInteract(InventoryItem item)
        {
            if (item is IngredientItem)
            {
                // The Used frame plays on the item even if the name was turned down.
                AddIngredient(item.Name);
                (item as IngredientItem).Animation.PlaySequence("Used");
            }
        }
    }
}
