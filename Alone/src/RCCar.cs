/*
 * Lets the player drive a radio-controlled car. Adding it to the game hands camera focus and the
 * player's control state to the car and sets the brother searching for it; removing it undoes
 * these steps. Each Update flips the left or right sprite only when horizontal velocity changes
 * sign. It also runs a motor sound whose volume follows speed; the sound starts after two moving
 * frames in a row and stops as soon as the car halts.
 */
using System;
using System.Linq;
using PixelEngine;
using AdventureLib;
namespace Alone
{
    /// <summary>A radio controlled car.</summary>
    public class RCCar : MovingActor
    {
        /// <summary>Sound.</summary>
        private PixSoundInstance carSound;

        /// <summary>Frames moving.</summary>
        private int moveFrames;

        /// <summary>Car as an item.</summary>
        private RCCarAsItem carAsItem;

        /// <summary>Car as an item.</summary>
        public RCCarAsItem CarAsItem
        {
            get { return carAsItem; }
            set { carAsItem = value; }
            }

        /// <summary>Constructor.</summary>
        public RCCar()
        {
            // Animation
            Animation = new PixAnimation(PixGame.Instance.GetImage("RCCar"), 7*PixGame.PixelScale, 5*PixGame.PixelScale);
            Animation.AddSequence("MoveRight", new int[] {0}, 0f, false);
            Animation.AddSequence("MoveLeft", new int[] {1}, 0f, false);

            // Physics
            ObeyObjectBounds = true;
            Depth = 0.18f;
            RunSpeed = 7*PixGame.PixelScale;
            Drag = 0.9f;

            // Collision
            SetCollisionGroup("RCCar");
            }

        /// <summary>Added to game.</summary>
        public override void AddedToGame()
        {
            // After the base call, the player is flagged as controlling the car, held in the
            // "ControlCar" pose with DX zeroed, and the camera follows the car.
            base.AddedToGame();

            // Place camera
            AloneGame.Instance.Player.ControllingCar = true;
            AloneGame.Instance.CameraFocusEntity = this;
            AloneGame.Instance.Player.SayText("", 1f);
            AloneGame.Instance.Player.Animation.PlaySequence("ControlCar");
            AloneGame.Instance.Player.DX = 0;

            // Brother starts searching for the controls
            (AloneGame.Instance.GetRoom("BedroomBrother") as BedroomBrother).Brother.StartFindObject(this);
            }

        /// <summary>Removed from game.</summary>
        public override void RemovedFromGame()
        {
            // Restores what AddedToGame changed: the control flag, camera focus back on the
            // player, a walking pose and a refreshed player context.
            base.RemovedFromGame();

            // Place camera
            AloneGame.Instance.Player.ControllingCar = false;
            AloneGame.Instance.CameraFocusEntity = AloneGame.Instance.Player;
            AloneGame.Instance.Player.Animation.PlaySequence("WalkRight");
            AloneGame.Instance.Player.UpdateContext();

            // Update the brother
            if ((AloneGame.Instance.GetRoom("BedroomBrother") as BedroomBrother).Brother.Behavior !=
                EBrotherBehavior.Read)
            {
                (AloneGame.Instance.GetRoom("BedroomBrother") as BedroomBrother).Brother.StartWander();
                }

            // Remove sound
            if (carSound != null)
            {
                // The sound is stopped and dropped here as well, so a removed car leaves no motor
                // sound playing.
                carSound.Stop();
                carSound = null;
                }
            }

        /// <summary>Update.</summary>
        public override void Update(float secondsElapsed)
        {
            // DX is saved before the base update so a sequence is played only on a sign change:
            // going from -3 to +2 plays "MoveRight" once, staying positive leaves it alone, and at
            // 0 the last facing is kept.
            float lastDx = DX;

            // From parent
            base.Update(secondsElapsed);

            // Move animations
            float speed = Math.Abs(DX);
            if (DX > 0 && lastDx <= 0)
            {
                Animation.PlaySequence("MoveRight");
                }
            if (DX < 0 && lastDx >= 0)
            {
                Animation.PlaySequence("MoveLeft");
                }

            // Moving sounds
            if (speed > 0)
            {
                // moveFrames counts consecutive frames with nonzero speed; the sound starts only
                // once it exceeds 1, so a single-frame twitch stays silent.
                moveFrames += 1;
                if (carSound == null)
                {
                    if (moveFrames > 1)
                    {
                        carSound = PixGame.Instance.StartSound("RemoteCar", true);
                        }
                    }
                if (carSound != null)
                {
                    // Volume is speed in scaled pixels times 0.01, capped at 1; moving at
                    // RunSpeed, 7 scaled pixels, gives 0.07, and 100 or more gives full volume.
                    carSound.SetVolume(Math.Min((speed/PixGame.PixelScale)*0.01f, 1f));
                    }
                }
            else
            {
                // Any stop resets the count and releases the sound, so the next movement again
                // waits two frames and starts a fresh instance.
                moveFrames = 0;
                if (carSound != null)
                {
                    carSound.Stop();
                    carSound = null;
                    }
                }
        }
    }
}
