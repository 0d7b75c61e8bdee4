/*
 * A kitchen sink that toggles running water on each interaction, with a looping faucet sound kept
 * at the room's volume. While the water runs, the player can fill the held vase, which changes its
 * animation and name. On is public so other code, such as the bed's checks, can read whether the
 * water is still running.
 */
using Sce.PlayStation.Core;
using PixelEngine;
using AdventureLib;

namespace Alone
{
    public class Sink : ItemInteractableEntity
    {
        public bool On { get; private set; }

        public override string ActionString
        {
            get
            {
                // The prompt text follows On, which flips at the end of every Interact.
                return On ? "Turn Water off" : "Turn Water on";
            }
        }

        private PixSoundInstance faucetSound;

        public Sink()
            : base()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("Sink"), 13 * PixGame.PixelScale, 11 * PixGame.PixelScale);
            Animation.AddSequence("Off", new int[] { 0 }, 0f, false);
            Animation.AddSequence("On", new int[] { 1 }, 0f, false);
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            Animation.PlaySequence("Off");
        }

        /// <summary>
        /// Filling the vase is offered only while the water runs.
        /// </summary>
        public override bool CanItemInteract(InventoryItem item)
        {
            return On && item is Vase;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            if (On && item is Vase)
            {
                return "Fill Vase with water";
            }
            return null;
        }

        public override bool ItemInteract(InventoryItem item)
        {
            if (On && item is Vase)
            {
                // A full vase only gets a remark, yet the method still returns true because the
                // vase was an accepted item.
                if (((Vase)item).Full)
                {
                    AloneGame.Instance.Player.SayText("It is already full.", 2f);
                }
                else
                {
                    item.Animation.PlaySequence("Full");
                    item.Name = "Vase of Water";
                    PixGame.Instance.PlaySound("WaterPour");
                }
                return true;
            }
            else return false;
        }

        public override void Interact(PixEntity entity)
        {
            base.Interact(entity);

            // Both branches read the state from before the toggle below. Turning off releases the
            // sound reference so Update stops adjusting it.
            if (On)
            {
                Animation.PlaySequence("Off");
                if (faucetSound != null)
                {
                    faucetSound.Stop();
                    faucetSound = null;
                }
            }
            else
            {
                Animation.PlaySequence("On");
                faucetSound = PixGame.Instance.StartSound("Faucet", true);
                // Volume is set right away, so the loop starts at the room's level before the next
                // Update.
                faucetSound.SetVolume(Room.Volume);
            }
            PixGame.Instance.PlaySound("Click");

            // Flipped last so both branches above see the old state.
            On = !On;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (faucetSound != null)
            {
                faucetSound.SetVolume(Room.Volume);
            }
        }
    }
}
