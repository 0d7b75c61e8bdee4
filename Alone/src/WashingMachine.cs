/*
 * Washer stage of the pyjama chain. Detergent goes in first, then dirty pyjamas, and an
 * interaction closes the machine and starts a ten-second cycle with a looping animation and sound.
 * When Update's countdown ends, the pyjamas become clean but wet, ready for the dryer, and the
 * detergent is used up. haveDetergent and OpenAnimationSequence together set the open-door image
 * and whether a wash can start, while operateSeconds blocks interaction during a cycle.
 */
using PixelEngine;
using AdventureLib;
using Sce.PlayStation.Core;

namespace Alone
{
    public class WashingMachine : OpenableContainer
    {
        public override string ActionString
        {
            get
            {
                // The wash prompt appears only with the door open, detergent added and pyjamas
                // inside.
                if (Open && haveDetergent && Item is Pyjamas)
                {
                    return "Wash Pyjamas";
                }
                return base.ActionString;
            }
        }

        private PixSoundInstance operateSound;
        /// <summary>
        /// Set by giving detergent and cleared when a cycle finishes.
        /// </summary>
        private bool haveDetergent = false;

        public WashingMachine()
            : base()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("WashingMachine"), 15 * PixGame.PixelScale, 15 * PixGame.PixelScale);
            Animation.AddSequence("Closed", new int[] { 0 }, 0f, false);
            Animation.AddSequence("Washing", new int[] { 0, 1 }, 1.2f, true);
            Animation.AddSequence("Open", new int[] { 2 }, 0f, false);
            Animation.AddSequence("OpenWithDetergent", new int[] { 3 }, 0f, false);
            ItemXOffset = 4 * PixGame.PixelScale;
            ItemYOffset = 11 * PixGame.PixelScale;
            Name = "Washing Machine";
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            if (operateSound != null)
            {
                operateSound.Stop();
                operateSound = null;
            }
        }

        private float operateSeconds = 0f;

        public override void Interact(PixEntity entity)
        {
            if (operateSeconds > 0f)
            {
                if (entity is AlonePlayer)
                {
                    AloneGame.Instance.Player.SayText("Not while it is running!", 2f);
                }
            }
            else if (entity is AlonePlayer && haveDetergent && Item is Pyjamas)
            {
                CloseContainer();
                Animation.PlaySequence("Washing");
                operateSound = PixGame.Instance.StartSound("WashingMachine", true);
                // For example, with secondsElapsed of 1/60 per update, the cycle lasts about 600
                // updates.
                operateSeconds = 10f;
            }
            else base.Interact(entity);
        }

        public override bool ItemInteract(InventoryItem item)
        {
            // Detergent is checked first and accepted at any time. It is taken from the player's
            // hand, and the open-door sequence changes to show it.
            if (item is Detergent)
            {
                AloneGame.Instance.Player.Item = null;
                PixGame.Instance.PlaySound(item.Sound);
                AloneGame.Instance.Player.SayText("Good! Ready to wash!", 2f);
                haveDetergent = true;
                // Remembered so later openings use the detergent frame.
                OpenAnimationSequence = "OpenWithDetergent";
                Animation.PlaySequence(OpenAnimationSequence);
                return true;
            }
            else if (!(item is Pyjamas))
            {
                AloneGame.Instance.Player.SayText("Why would I want to\nwash that?", 2f);
                return false;
            }
            else if (((Pyjamas)item).Clean)
            {
                AloneGame.Instance.Player.SayText("They are already clean!", 2f);
                return false;
            }
            else if (!haveDetergent)
            {
                AloneGame.Instance.Player.SayText("Nope. Not without some\ndetergent in there.", 2f);
                return false;
            }
            else return base.ItemInteract(item);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            if (operateSeconds > 0f)
            {
                operateSound.SetVolume(Room.Volume);
                operateSeconds -= secondsElapsed;
                // On completion the pyjamas are clean and wet, which is exactly what the dryer's
                // ItemInteract accepts.
                if (operateSeconds <= 0f)
                {
                    haveDetergent = false;
                    ((Pyjamas)Item).Name = "Clean, Wet Pyjamas";
                    ((Pyjamas)Item).Wet = true;
                    Item.Animation.PlaySequence("Clean");
                    Animation.PlaySequence("Closed");
                    operateSound.Stop();
                    operateSound = null;
                    PixGame.Instance.PlaySound("TimerRing", Room.Volume);
                    haveDetergent = false;
                    // Later openings show the plain door frame again now that the detergent is
                    // used up.
                    OpenAnimationSequence = "Open";
                }
            }
        }
    }
}
