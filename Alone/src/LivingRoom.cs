/*
 * Builds the living room with a window, a TV watched by Dad, a family painting, a door, and a side
 * door on its right edge. Its right-side object follows its own side door and its left-side one
 * follows FrontYard's, the same way Kitchen reads this room's side door.
 */
using PixelEngine;
using AdventureLib;
using Microsoft.Xna.Framework;

namespace Alone
{
    public class LivingRoom : Room
    {
        public Door Door {
            get;
            private set;
        }
        public SideDoor SideDoor {
            get;
            private set;
        }
        public TV TV {
            get;
            private set;
        }
        public Dad Dad {
            get;
            private set;
        }
        public LivingRoom () : base (0, 0, "LivingRoom")
        {
            HasLeftExit = true;
            HasRightExit = true;
            PlayerSayText = "I just want to be quietly alone.\nIs that too much to ask?";

            InsideWindow w = new InsideWindow();
            w.X = StartX + PixGame.PixelScale * 15;
            w.Y = StartY + PixGame.PixelScale * 22;
            AddObject (w);
            {
                // The TV is created before Dad so the two can be linked both ways below.
                TV = new TV();
                TV.X = StartX + PixGame.PixelScale * 35;
                TV.Y = FloorMid - TV.Height;
                AddObject (TV);
            }

            Dad = new Dad();
            Dad.X = StartX + PixGame.PixelScale * 65;
            Dad.Y = FloorMid - Dad.Height;
            // Dad and the TV hold references to each other; if either assignment is removed, that
            // side's reference is no longer set here.
            Dad.TV = TV;
            AddObject (Dad);
            TV.Dad = Dad;

            SimpleObject Painting = new SimpleObject ("PaintingFamily");
            Painting.X = StartX + PixGame.PixelScale * 50;
            Painting.Y = FloorBack - PixGame.PixelScale * 30;
            AddObject (Painting);

            Door = new Door ();
            Door.X = StartX + PixGame.PixelScale * 100;
            Door.Y = FloorBack - Door.Height;
            Door.InstantTransport = true;
            AddObject (Door);

            SideDoor = new SideDoor ();
            // Positioned at the right edge, one pixel-scale unit past EndX.
            SideDoor.X = EndX - SideDoor.Width + PixGame.PixelScale;
            SideDoor.Y = FloorFront - SideDoor.Height;
            AddObject (SideDoor);

        }

        public override bool HasObjectRight(float y)
        {
            return SideDoor.Open;
        }

        public override bool HasObjectLeft(float y)
        {
            return (AloneGame.Instance.GetRoom ("FrontYard") as FrontYard).SideDoor.Open;
        }

        public override void Start()
        {
            base.Start();
        }

        public override void Stop()
        {
            base.Stop();
        }

    }
}
