/*
 * Implements a side-view door that swaps between closed and open images and masks when used. It
 * can be locked separately from the left and from the right, and if an OpenAction is set it
 * replaces the built-in behavior entirely. Sounds play at the louder of this room's volume and the
 * volume of the room to its right.
 */
using AdventureLib;
using PixelEngine;
using System;
using System.Linq;

namespace Alone
{
    public class SideDoor : InteractableEntity
    {
        PixImage closedImage;
        PixImage openImage;

        PixMask closedMask;
        PixMask openMask;

        /// <summary>
        /// When set, Interact calls this instead of opening or closing the door.
        /// </summary>
        Action openAction;

        bool open;
        /// <summary>
        /// The lock flags are checked against the side the entity stands on when it tries to open
        /// the door.
        /// </summary>
        bool openableFromLeft;
        bool openableFromRight;

        public Action OpenAction
        {
            get { return openAction; }
            set { openAction = value; }
        }

        public bool Open
        {
            get { return open; }
            set { open = value; }
        }

        public bool OpenableFromLeft
        {
            get { return openableFromLeft; }
            set { openableFromLeft = value; }
        }

        public bool OpenableFromRight
        {
            get { return openableFromRight; }
            set { openableFromRight = value; }
        }

        public override string ActionString
        {
            get { return Open  ? "Close Door" : "Open Door"; }
        }

        public SideDoor ()
        {
            closedImage = PixGame.Instance.GetImage("SideDoor");
            openImage = PixGame.Instance.GetImage("SideDoorOpen");

            // Each image gets its own mask, so the collision shape changes along with the picture.
            closedMask = new PixMask(closedImage);
            openMask = new PixMask(openImage);

            Animation = new PixAnimation(closedImage, 12 * PixGame.PixelScale, 18 * PixGame.PixelScale);
            Animation.AddSequence("Default", new int[] { 0 });

            Image = Animation.SpriteSheetImage = closedImage;
            Mask = closedMask;

            OpenableFromLeft = OpenableFromRight = true;

            Open = false;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            Animation.PlaySequence("Default");
        }

        public override void Interact(PixEntity entity)
        {
            base.Interact(entity);

            // A custom OpenAction skips toggling, lock checks and sounds.
            if (OpenAction != null)
            {
                OpenAction();
            }
            else
            {
                if (Open) // Close door
                {
                    // Closing moves the entity to 3 pixels, scaled by PixelScale, left of the
                    // door's X. The door also moves to depth 0.8, compared with 0.1 when it is
                    // open.
                    entity.X = X - (3 * PixGame.PixelScale);
                    Animation.SpriteSheetImage = Image = closedImage;
                    Mask = closedMask;
                    Depth = .8f;
                }
                else // Open door
                {
                    // Make sure we can open an door
                    if (entity.BoundingBox.Right > BoundingBox.Right)
                    {
                        if (!OpenableFromRight)
                        {
                            if (entity is AlonePlayer)
                            {
                                AloneGame.Instance.Player.SayText("It is locked.", 2);
                                AloneGame.Instance.PlaySound("Click", Math.Max(Room.Volume, Room.GetRoomToRight().Volume));
                            }
                            // A locked side returns early, so Open is not toggled and no door
                            // sound plays.
                            return;
                        }
                    }
                    else
                    {
                        if (!OpenableFromLeft)
                        {
                            if (entity is AlonePlayer)
                            {
                                AloneGame.Instance.Player.SayText("It is locked.", 2);
                                AloneGame.Instance.PlaySound("Click", Math.Max(Room.Volume, Room.GetRoomToRight().Volume));
                            }
                            return;
                        }
                    }

                    // Opening from an allowed side unlocks both sides for later uses.
                    OpenableFromLeft = OpenableFromRight = true;

                    Animation.SpriteSheetImage = Image = openImage;
                    Mask = openMask;
                    Depth = .1f;
                }

                // Open is toggled only after the open or close branch finishes, so the branches
                // read the old state.
                Open = !Open;
                PixGame.Instance.PlaySound("OpenDoor", Math.Max(Room.Volume, Room.GetRoomToRight().Volume));
            }
        }
    }
}
