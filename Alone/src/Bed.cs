/*
 * Handles the player's attempt to go to bed, which ends the game. Every kitten must be asleep, and
 * a chain of household noises must be dealt with. Only then does the sleep animation play, an
 * achievement get awarded and the game end. Each check reads state from another room, fetched by
 * name and cast to its room type, and the first unmet check makes the player say why.
 */
using System.Linq;
using PixelEngine;
using AdventureLib;

namespace Alone
{
    public class Bed : InteractableEntity
    {
        public Bed()
            : base()
        {
            PixImage img = PixGame.Instance.GetImage("Bed");
            Animation = new PixAnimation(img, PixGame.PixelScale * 22, PixGame.PixelScale * 14);
            
            // Frame 0 with no delay is the empty bed. The sleep sequence alternates frames 1 and 2
            // every 0.6 seconds.
            Animation.AddSequence("Default", new int[] { 0 }, 0f, false);
            Animation.AddSequence("GirlSleep", new int[] { 1, 2 }, 0.6f, false);
            
            ActionString = "Go to Bed";
        }

        public override void Interact(PixEntity entity)
        {
            base.Interact(entity);
            // The base interaction runs for any entity, but only the player triggers the bedtime
            // checks.
            if (!(entity is AlonePlayer)) return;

            // One awake kitten is enough to refuse; the early return skips every later check.
            foreach (Kitten kitten in AloneGame.Instance.Kittens)
            {
                if (!kitten.Sleeping)
                {
                    AloneGame.Instance.Player.SayText("Not with those\nkittens meowing!", 2f);
                    return;
                }
            }

            // The checks form an else-if chain, so only the first unmet condition is spoken. The
            // TV is read twice: first whether it is broken, later whether it is still on.
            if (!((LivingRoom)AloneGame.Instance.GetRoom("LivingRoom")).TV.Broken)
            {
                AloneGame.Instance.Player.SayText("The TV will keep\nme from sleeping!", 2f);
            }
            else if (((FrontYard)AloneGame.Instance.GetRoom("FrontYard")).Neighbor.Lawnmower.On)
            {
                AloneGame.Instance.Player.SayText("I can't sleep with\nMr. Peabody mowing!", 2f);
            }
            else if (!((Kitchen)AloneGame.Instance.GetRoom("Kitchen")).Mom.Distracted)
            {
                AloneGame.Instance.Player.SayText("Not while Mom is still\nyapping on the phone!", 2f);
            }
            else if (!((BedroomBrother)AloneGame.Instance.GetRoom("BedroomBrother")).Brother.InBed)
            {
                AloneGame.Instance.Player.SayText("I need to get my little\nbrother to bed first.", 2f);
            }
            else if (((DiningRoom)AloneGame.Instance.GetRoom("DiningRoom")).Clock.Ticking)
            {
                AloneGame.Instance.Player.SayText("That clock will\ndrive me nuts!", 2f);
            }
            else if (((LivingRoom)AloneGame.Instance.GetRoom("LivingRoom")).TV.On)
            {
                AloneGame.Instance.Player.SayText("I can still hear static\nfrom the TV!", 2f);
            }
            else if (((Kitchen)AloneGame.Instance.GetRoom("Kitchen")).Sink.On)
            {
                AloneGame.Instance.Player.SayText("Oops - I left the\nsink running!", 2f);
            }
            else
            {
                Animation.PlaySequence("GirlSleep");

                // The award is skipped when no achievement interface exists, but the game still
                // ends.
                if (AppStore.AchievementInterface != null)
                {
                    AppStore.AchievementInterface.AwardAchievement("GoToBed");
                }

                AloneGame.Instance.EndGame();

            }
        }
    }
}
