/*
 * Cookie oven built on a container. AddItem accepts only a complete mixing bowl and puts a new
 * CookieDough in both the oven and the player's hand. Interact with dough inside closes the oven
 * and starts a 10-second bake that Update counts down. When the timer runs out, Cookies take the
 * dough's place. RemoveItem lets only Cookies out, and operateSeconds above zero marks a bake in
 * progress.
 */
using PixelEngine;
using AdventureLib;

namespace Alone
{
    public class Oven : OpenableContainer
    {
        /// <summary>
        /// Offers Bake Cookies only while the oven is open and holding dough.
        /// </summary>
        public override string ActionString
        {
            get
            {
                if (Open && Item is CookieDough)
                {
                    return "Bake Cookies";
                }
                else
                {
                    return base.ActionString;
                }
            }
        }

        /// <summary>
        /// Seconds left in the current bake; zero or less means idle.
        /// </summary>
        private float operateSeconds = 0;
        /// <summary>
        /// Set after the first bake so that opening no longer mentions the cookie sheet.
        /// </summary>
        private bool baked = false;

        public Oven()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("Stove"), 13 * PixGame.PixelScale, 13 * PixGame.PixelScale);
            Animation.AddSequence("Closed", new[] { 0 }, 0, false);
            Animation.AddSequence("Open", new[] { 1 }, 0, false);
            Animation.AddSequence("Cooking", new[] { 2 }, 0, false);

            ItemXOffset = PixGame.PixelScale * 3;
            ItemYOffset = PixGame.PixelScale * 11;

            Name = "Oven";
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            // Restores the Cooking frame if the oven is added back during a bake.
            if (operateSeconds > 0)
            {
                Animation.PlaySequence("Cooking");
            }
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            // Offers put text for any item while open; AddItem then turns down anything that is
            // not a complete bowl.
            if (!Open)
              return null;
            return "Put " + item.Name + " on Cookie Sheet";
        }

        public override bool AddItem(AdventureLib.InventoryItem item, bool force)
        {
            if (!(item is MixingBowl))
            {
                AdventureGameState.Instance.Player.SayText("Why would I want\nto bake that?", 2);
                return false;
            }

            if (!(item as MixingBowl).HaveAllIngredients)
            {
                AdventureGameState.Instance.Player.SayText("I don't think\nthe cookie dough\nis ready.", 2);
                return false;
            }

            // Swaps in a new CookieDough and sets it as the player's item before storing it.
            item = new CookieDough();
            AdventureGameState.Instance.Player.Item = item;
            return base.AddItem(item, force);            
        }

        public override bool RemoveItem(AdventureLib.InventoryItem item, bool force)
        {
            // Only Cookies come out, so dough stays inside until baked.
            if (!(item is Cookies))
            {
                AdventureGameState.Instance.Player.SayText("The cookies aren't\nbaked yet!", 2);
                return false;
            }

            return base.RemoveItem(item, force);
        }

        public override bool OpenContainer(AdventureLib.RoomObject entity)
        {
            // Only players can open it; other entities get false.
            if (!(entity is AdventurePlayer))
                return false;
            base.OpenContainer(entity);

            if (!baked)
            {
                AdventureGameState.Instance.Player.SayText("There is a cookie\nsheet ready to\nbe used.", 2);
            }

            return true;
        }

        public override void Interact(AdventureLib.RoomObject entity)
        {
            // Three cases: baking in progress, dough ready to bake, or ordinary container
            // handling.
            if (operateSeconds > 0)
            {
                if (entity is AlonePlayer)
                {
                    AdventureGameState.Instance.Player.SayText("The cookies aren't\nready yet!", 2);
                }
            }
            else if (Item is CookieDough)
            {
                if (entity is AlonePlayer)
                {
                    // Closes the oven and sets a 10-second timer; at 60 updates per second that is
                    // about 600 updates.
                    CloseContainer(entity);
                    PixGame.Instance.PlaySound("Click");
                    Animation.PlaySequence("Cooking");
                    operateSeconds = 10;
                }
            }
            else 
                base.Interact(entity);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            if (operateSeconds > 0)
            {
                operateSeconds -= secondsElapsed;
                // Runs once, when the timer crosses zero.
                if (operateSeconds <= 0)
                {
                    Animation.PlaySequence("Closed");
                    PixGame.Instance.PlaySound("TimerRingHigh", Volume);

                    // The baked Cookies replace the dough as the stored item.
                    Item = new Cookies();
                    PlaceItem();
                    Room.RemoveObject(Item);

                    baked = true;
                }
            }
        }
    }
}
