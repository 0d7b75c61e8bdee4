/*
 * Dryer stage of the pyjama chain: it only takes pyjamas that are clean and still wet. When the
 * player uses it with such pyjamas inside, it closes, loops a running sound and counts down ten
 * seconds in Update. At the end the pyjamas are marked dry and renamed, the dryer shows closed,
 * the loop stops and a timer ring plays. The operateSeconds counter doubles as the busy flag that
 * Interact reads to refuse use mid-cycle.
 */
using PixelEngine;
using AdventureLib;

namespace Alone
{
    public class ClothesDryer : OpenableContainer
    {
        /// <summary>
        /// The dry prompt replaces the base text only while the door is open with wet pyjamas
        /// inside.
        /// </summary>
        public override string ActionString
        {
            get
            {
                if (Open && Item is Pyjamas && ((Pyjamas)Item).Wet)
                {
                    return "Dry Pyjamas";
                }
                return base.ActionString;
            }
        }

        private PixSoundInstance operateSound;

        public ClothesDryer()
            : base()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("ClothesDryer"), 13 * PixGame.PixelScale, 15 * PixGame.PixelScale);
            Animation.AddSequence("Closed", new int[] { 0 }, 0f, false);
            Animation.AddSequence("Open", new int[] { 1 }, 0f, false);
            ItemXOffset = 4 * PixGame.PixelScale;
            ItemYOffset = 12 * PixGame.PixelScale;
            Name = "Clothes Dryer";

        }

        /// <summary>
        /// Stops and releases the looping sound if the dryer leaves the game while a cycle is
        /// running.
        /// </summary>
        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            if (operateSound != null)
            {
                operateSound.Stop();
                operateSound = null;
            }
        }

        /// <summary>
        /// Refusals come in order: non-pyjamas, then dirty pyjamas, then already-dry pyjamas. Only
        /// clean, wet pyjamas reach the base container logic.
        /// </summary>
        public override bool ItemInteract(InventoryItem item)
        {
            if (!(item is Pyjamas))
            {
                AloneGame.Instance.Player.SayText("That would be silly.", 2f);
                return false;
            }
            else if (!((Pyjamas)item).Clean)
            {
                AloneGame.Instance.Player.SayText("Contrary to popular belief,\ndryers do not clean clothes.", 2f);
                return false;
            }
            else if (!((Pyjamas)item).Wet)
            {
                AloneGame.Instance.Player.SayText("The pyjamas are already dry!", 2f);
                return false;
            }
            else return base.ItemInteract(item);
        }

        private float operateSeconds = 0f;

        public override void Interact(PixEntity entity)
        {
            // A positive counter means a cycle is running. Non-player entities are ignored without
            // a message.
            if (operateSeconds > 0f)
            {
                if (entity is AlonePlayer)
                {
                    AloneGame.Instance.Player.SayText("Not while it is running!", 2f);
                }
            }
            else if (Open && entity is AlonePlayer && Item is Pyjamas && ((Pyjamas)Item).Wet)
            {
                CloseContainer();
                operateSound = PixGame.Instance.StartSound("ClothesDryer", true);
                // For example, with secondsElapsed of 1/60 per update, the cycle ends after about
                // 600 updates.
                operateSeconds = 10f;
            }
            else base.Interact(entity);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            if (operateSeconds > 0f)
            {
                // Volume is refreshed on every update so the loop follows the room's volume.
                operateSound.SetVolume(Room.Volume);
                operateSeconds -= secondsElapsed;
                // Runs once, on the update that brings the counter to zero or below.
                if (operateSeconds <= 0f)
                {
                    ((Pyjamas)Item).Name = "Clean Pyjamas";
                    ((Pyjamas)Item).Wet = false;
                    Item.Animation.PlaySequence("Clean");
                    Animation.PlaySequence("Closed");
                    operateSound.Stop();
                    operateSound = null;
                    PixGame.Instance.PlaySound("TimerRingHigh", Room.Volume);
                }
            }
        }
    }
}
