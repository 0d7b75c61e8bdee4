/*
 * Implements windows as linked doors that must be opened before they can be passed through.
 * Opening one also opens its linked window. OutsideWindow shows an open frame, and InsideWindow
 * swaps in an open image. Every InsideWindow in the game is kept in a static list so StartSunset
 * can play the sunset on all of them at once, darkening the background and possibly setting a line
 * in the front yard. SideWindow stands apart: it moves the entity across itself within the same
 * view and updates its room.
 */
using AdventureLib;
using PixelEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Alone
{
    public class Window : Door
    {
        bool open;

        public bool Open
        {
            get { return open; }
            set { open = value; }
        }

        public override string ActionString
        {
            // A window with no linked OtherDoor offers no action. Otherwise it offers "Open
            // Window" first and "Climb Through Window" after.
            get { return OtherDoor != null ? Open ? "Climb Through Window" : "Open Window" : null; }
        }

        public Window ()
        {
            // Windows move the player with InstantTransport and the "Ladder" sound.
            InstantTransport = true;
            DoorSound = "Ladder";
        }

        public override void Interact(PixEntity entity)
        {
            if (OtherDoor == null) return;
            if (!Open)
            {
                PixGame.Instance.PlaySound("Click", Room.Volume);
                // Both ends open together, and the cast requires the linked door to be a Window.
                OpenWindow();
                ((Window)OtherDoor).OpenWindow();
            }
            else
                base.Interact(entity);
        }

        public virtual void OpenWindow()
        {
            Open = true;
        }
    }

    public class OutsideWindow : Window
    {
        public OutsideWindow()
        {
            PixImage image = PixGame.Instance.GetImage("WindowOutside");
            // The sprite sheet holds two frames side by side, so each frame is half the image
            // width.
            Animation = new PixAnimation(image, image.Width / 2, image.Height);
            Animation.AddSequence("Closed", new int[] { 0 });
            Animation.AddSequence("Open", new int[] { 1 });
        }

        public override void OpenWindow()
        {
            base.OpenWindow();
            Animation.PlaySequence("Open");
        }
    }

    public class InsideWindow : Window
    {
        /// <summary>
        /// Holds every InsideWindow currently in the game. Entries are added on AddedToGame and
        /// removed on RemovedFromGame.
        /// </summary>
        static List<InsideWindow> windows = new List<InsideWindow>();

        public InsideWindow()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("Window"), 16 * PixGame.PixelScale, 18 * PixGame.PixelScale);
            Animation.AddSequence("Afternoon", new int[] { 0 });
            // The sunset plays frames 1 to 3 and passes SunSetting to the sequence as a callback.
            Animation.AddSequence("Sunset", new int[] { 1, 2, 3 }, .12f, false, SunSetting);
        }

        public static void StartSunset()
        {
            foreach (InsideWindow window in windows)
            {
                window.Animation.PlaySequence("Sunset");
            }

            FrontYard frontyard = AloneGame.Instance.GetRoom("FrontYard") as FrontYard;

            // The remark is set only if the neighbor's lawnmower is still running when the sunset
            // starts.
            if (frontyard.Neighbor.Lawnmower.On)
            {
                frontyard.PlayerSayText = "It's getting dark and\nhe's *still* mowing...";
            }
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            windows.Add(this);
            Animation.PlaySequence("Afternoon");
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            windows.Remove(this);
        }

        public void SunSetting()
        {
            // Each call scales all three background channels to 75%. For example, R=200 becomes
            // 150, and a second call makes it 112.
            PixGame.Instance.BackgroundColor = new PixColor((byte)(PixGame.Instance.BackgroundColor.R * .75f), (byte)(PixGame.Instance.BackgroundColor.G * .75f), (byte)(PixGame.Instance.BackgroundColor.B * .75f));
        }

        public override void OpenWindow()
        {
            base.OpenWindow();
            // The open look comes from replacing the whole image, not from playing a sequence.
            Animation.SpriteSheetImage = Image = PixGame.Instance.GetImage("WindowOpen");
        }
    }

    public class SideWindow : InteractableEntity
    {
        private bool open;

        public bool Open
        {
            get { return open; }
            set { open = value; }
        }

        public override string ActionString
        {
            get { return Open ? "Climb Through Window" : "Open Window"; }
        }

        public SideWindow()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("SideWindow"), 13 * PixGame.PixelScale, 20 * PixGame.PixelScale);
            Animation.AddSequence("Closed", new int[] { 0 });
            Animation.AddSequence("Open", new int[] { 1 });
            Open = false;
        }

        public override void Interact(PixEntity entity)
        {
            base.Interact(entity);
            if (Open)
            {
                // An entity left of the window's middle goes to its right edge. Otherwise the
                // entity is placed so its right side meets the middle.
                if (entity.X < MidX)
                {
                    entity.X = BoundingBox.Right;
                }
                else
                {
                    entity.X = MidX - entity.Width;
                }
                ((RoomObject)entity).Room = AloneGame.Instance.GetContainingRoom(entity);
                // The sound uses the louder of this room's volume and the volume of the room to
                // its left.
                PixGame.Instance.PlaySound("Ladder", Math.Max(Room.Volume, Room.GetRoomToLeft().Volume));
            }
            else
            {
                PixGame.Instance.PlaySound("Click", Math.Max(Room.Volume, Room.GetRoomToLeft().Volume));
                Animation.PlaySequence("Open");
                Open = true;
            }
        }

    }
}
