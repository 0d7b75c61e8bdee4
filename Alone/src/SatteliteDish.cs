/*
 * A TV antenna dish that the player breaks with a screwdriver. Breaking uses up the tool, plays a
 * sound, throws sparks, breaks the living-room TV, puts Dad to sleep and starts the sunset on the
 * inside window. Before that, any held item may be tried on it, and all but the screwdriver are
 * refused. Once broken, Update keeps making occasional sparks, which only appear and sound while
 * the player is in the dish's room.
 */
using System;
using PixelEngine;
using AdventureLib;

namespace Alone
{
    public class SatteliteDish : ItemInteractableEntity
    {
        /// <summary>
        /// Shared by all instances; each spark particle gets one of three colors, picked with equal
        /// weight.
        /// </summary>
        private static RandomBucket<PixColor> colors = new RandomBucket<PixColor>(PixGame.Random)
                .Add(new PixColor(255, 255, 0, 255), 1)
                .Add(new PixColor(255, 0, 0, 255), 1)
                .Add(new PixColor(255, 100, 0, 255), 1);


        private bool broken = false;

        public override string ActionString
        {
            get
            {
                // Shown only while the dish is unbroken and the player holds nothing.
                return !broken && AloneGame.Instance.Player.Item == null ? "Short out TV Antenna" : null;
            }
        }

        public SatteliteDish()
            : base()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("SatteliteDish"),
                8 * PixGame.PixelScale, 10 * PixGame.PixelScale);
            Animation.AddSequence("Working", new int[] { 0 }, 0f, false);

            // Registers the spark particle type on the game's particle system each time a dish is
            // created.
            AloneGame.Instance.PixelParticleSystem.AddParticleType("Spark", new SimplePhysicsParticle()
            {
                Frames = new int[] { 0 },
                Duration = 1f,
                DurationRand = 0.5f,
                DX = 15 * PixGame.PixelScale,
                DY = -30 * PixGame.PixelScale,
                VelocityRand = 15 * PixGame.PixelScale,
                Gravity = 24 * 6 * PixGame.PixelScale,
                Fade = true,
            });
        }

        /// <summary>
        /// Any item counts as usable while unbroken, so wrong items reach ItemInteract and get a
        /// refusal line.
        /// </summary>
        public override bool CanItemInteract(InventoryItem item)
        {
            return !broken;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            if (broken)
                return null;
            return "Short out TV Antenna with " + item.Name;
        }

        public override void Interact(PixEntity entity)
        {
            // A plain interaction never breaks the dish; it only asks for a tool.
            base.Interact(entity);
            if (!broken)
            {
                AloneGame.Instance.Player.SayText("With what?", 2f);
            }
        }

        public override bool ItemInteract(InventoryItem item)
        {
            if (!broken && item is Screwdriver)
            {
                if (AppStore.AchievementInterface != null)
                {
                    AppStore.AchievementInterface.AwardAchievement("DishBroken");
                }
                AloneGame.Instance.Player.Item = null;
                broken = true;
                PixGame.Instance.PlaySound("SatteliteBreak");
                // Two bursts of three particles each at the moment of breaking.
                Spark();
                Spark();

                // The broken TV set here is what the bed's first TV check reads.
                LivingRoom lr = AloneGame.Instance.GetRoom("LivingRoom") as LivingRoom;
                lr.TV.Break();
                lr.Dad.Sleep();
                InsideWindow.StartSunset();

                return true;
            }
            else
            {
                AloneGame.Instance.Player.SayText("That won't work!", 2f);
                return false;
            }
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            Animation.PlaySequence("Working");
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            if (broken)
            {
                if (PixGame.Random.Next() < 0.02f)
                {
                    Spark();
                }
            }
        }

        private void Spark()
        {
            // Sparks are skipped entirely, sound included, when the player is in another room.
            if (AloneGame.Instance.CurrentRoom == Room)
            {
                PixGame.Instance.PlaySound("Spark");
                for (int i = 0; i < 3; ++i)
                {
                    // Each particle starts 7 scaled pixels right and 2 down from the dish's
                    // position, at a depth 0.01 below the dish's.
                    AloneGame.Instance.PixelParticleSystem.Emit("Spark",
                        X + PixGame.PixelScale * 7, Y + PixGame.PixelScale * 2,
                        Depth - 0.01f, colors.Choose());
                }
            }
        }
    }
}
