/*
 * Links two doors so that interacting with one moves the entity to the other. The move is
 * optionally gated by OpenAction, and the door stops a moving actor, can request an instant camera
 * jump, and plays a sound.
 */
using System;
using System.Linq;
using PixelEngine;

namespace AdventureLib
{
    public class Door : InteractableEntity
    {
        public Door OtherDoor { get; set; }

        // if this func is null, assume player has access
        // otherwise, determine who has access based on the func
        public Func<PixEntity, bool> OpenAction { get; set; }


        public bool InstantTransport { get; set; }

        public string DoorSound { get; set; }

        public float DoorEntityYOffset { get; set; }

        public Door() : this("Door")
        {
        }
        public Door(string doorImage)
        {
            var img = Game.GetImage(doorImage);
            Animation = new PixAnimation(img, img.Width, img.Height);
            Animation.AddSequence("Closed", new int[] { 0 }, 0f, false);
            ActionString = "Open Door";

            DoorSound = "OpenDoor";
        }

        public override void Interact(PixEntity entity)
        {
            base.Interact(entity);
            // OpenAction only gates the player; any other entity passes through even when
            // OpenAction would refuse it.
            if ((entity is AdventurePlayer && OpenAction != null) && !OpenAction(entity))
                return;

            if (OtherDoor != null)
            {
                entity.X = OtherDoor.X;
                // Uses this door's Height, so the entity's bottom lines up one PixelScale below
                // the bottom of the other door when both doors have the same height.
                // DoorEntityYOffset adjusts this.
                entity.Y = OtherDoor.Y + (Height - entity.Height) + PixGame.PixelScale + DoorEntityYOffset;

                // The actor is stopped so it does not keep walking or chasing a GoToX target from
                // its old position.
                if (entity is MovingActor) (entity as MovingActor).Stop();

                if (InstantTransport && entity == AdventureGame.Instance.CameraFocusEntity)
                {
                    AdventureGame.Instance.MoveCameraInstantly = true;
                }

                if (DoorSound != null)
                    Game.PlaySound(DoorSound, Math.Max(Room.Volume, OtherDoor.Room.Volume));
            }
        }

    }
}
