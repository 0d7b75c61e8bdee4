/*
 * Builds the porch with fences, a door, a window and a satellite dish, exiting only to the left.
 * Its left exit and left-side object depend on the player's position and on Garage's side door.
 * Porch passes the same second base argument as Garage, -10000, and a first argument one RoomWidth
 * greater.
 */
using PixelEngine;
using AdventureLib;
using Microsoft.Xna.Framework;

namespace Alone
{
    public class Porch : Room
    {
        public Door Door {
            get;
            private set;
        }

        /// <summary>
        /// The left exit is open only while the player's bounding-box bottom has a greater y than
        /// FloorBack, the same test Garage uses for its right exit.
        /// </summary>
        public override bool HasLeftExit { get { return AloneGame.Instance.Player.BoundingBox.Bottom > FloorBack; } }

        public Porch () : base (0, -10000, "Porch")
        {
            HasLeftExit = true;
            HasRightExit = false;

            SimpleObject PorchFence = new SimpleObject ("PorchFence");
            PorchFence.Depth = 0;
            PorchFence.X = StartX;
            PorchFence.Y = EndY - PorchFence.Height;
            AddObject (PorchFence);

            SimpleObject FrontFence = new SimpleObject ("FrontFence");
            FrontFence.X = EndX - PixGame.PixelScale;
            FrontFence.Y = EndY - PorchFence.Height;
            AddObject (FrontFence);

            Door = new Door();
            // The door's right edge sits 100 pixel-scale units left of EndX.
            Door.X = EndX - PixGame.PixelScale * 100 - Door.Width;
            Door.Y = FloorBack - Door.Height;
            Door.InstantTransport = true;
            AddObject (Door);

            {
                OutsideWindow w = new OutsideWindow();
                w.X = EndX - w.Width - PixGame.PixelScale * 15;
                w.Y = StartY + PixGame.PixelScale * 22;
                AddObject (w);
            }
            {
                SatteliteDish s = new SatteliteDish();
                s.X = StartX + PixGame.PixelScale * 110;
                s.Y = StartY + PixGame.PixelScale * 8;
                AddObject (s);
            }
        }

        public override bool HasObjectLeft (float y)
        {
            return HasLeftExit && (AloneGame.Instance.GetRoom ("Garage") as Garage).SideDoor.Open;
        }
    }
}
