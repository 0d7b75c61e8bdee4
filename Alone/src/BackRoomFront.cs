/*
 * Defines two rooms: one with a down staircase and a door that exits left, and another with a
 * flower bush and a door that exits right. Objects are placed in pixel-scale units from a room
 * edge and stood on FloorBack by subtracting their height.
 */
using System;
using PixelEngine;
using AdventureLib;
using Microsoft.Xna.Framework;

namespace Alone
{
    public class BackRoomFront : Room
    {
        public Door Door {
            get;
            private set;
        }
        public StairsDown StairsDown {
            get;
            private set;
        }

        public BackRoomFront () : base (RoomWidth * 3, 0, "BackRoomFront")
        {
            HasLeftExit = true;
            HasRightExit = false;
            EndMoveX = StartX + PixGame.PixelScale * 55;

            StairsDown = new StairsDown();
            // In trial mode the stairs get the downstairs upsell as their open action; otherwise
            // the action is null. The Func cast gives the conditional's two branches a common
            // type, since a lambda and null have none on their own.
            StairsDown.OpenAction = PixGame.Instance.IsTrialMode ? (Func<PixEntity, bool>) (entity => AloneGame.Instance.ShowDownstairsUpsell (entity)) : null;
            // The right edge lands 10 units short of EndMoveX, so with PixelScale 4 it sits at
            // StartX + 180.
            StairsDown.X = EndMoveX - StairsDown.Width-PixGame.PixelScale * 10;
            StairsDown.Y = FloorBack - StairsDown.Height;
            AddObject (StairsDown);

            Door = new Door();
            Door.InstantTransport = true;
            Door.X = StartX + PixGame.PixelScale * 10;
            Door.Y = FloorBack - Door.Height;
            AddObject (Door);
        }

        public override bool HasObjectLeft (float y)
        {
            return (AloneGame.Instance.GetRoom ("DiningRoom") as DiningRoom).SideDoor.Open;
        }
    }

    public class BackRoomBack : Room
    {
        public Door Door {
            get;
            set;
        }

        public BackRoomBack () : base (-RoomWidth * 3, -10000, "BackRoomBack")
        {
            HasRightExit = true;
            HasLeftExit = false;
            StartMoveX = EndX - PixGame.PixelScale * 55;

            SimpleObject Bush = new SimpleObject ("FlowerBush");
            Bush.X = EndX - PixGame.PixelScale * 45;
            Bush.Y = FloorBack - Bush.Height;
            AddObject (Bush);

            Door = new Door();
            Door.InstantTransport = true;
            Door.X = EndX - Door.Width - PixGame.PixelScale * 10;
            Door.Y = FloorBack - Door.Height;
            AddObject (Door);
        }
    }
}
