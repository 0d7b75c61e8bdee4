/*
 * Defines a basement room that exits only to the left, with an up staircase near its left edge.
 * The object on its left side depends on the laundry room's side door.
 */
using PixelEngine;
using AdventureLib;
using Microsoft.Xna.Framework;

namespace Alone
{
    public class BackRoomBasement : Room
    {
        public StairsUp StairsUp {
            get;
            private set;
        }

        public override bool HasObjectLeft (float y)
        {
            return (AloneGame.Instance.GetRoom ("LaundryRoom") as LaundryRoom).SideDoor.Open;
        }

        public BackRoomBasement () : base (RoomWidth * 3, RoomHeight, "BackRoomBasement")
        {
            HasLeftExit = true;
            HasRightExit = false;
            // Floor is set to StartY minus 19 pixel-scale units; the other rooms here leave Floor
            // unchanged.
            Floor = StartY - PixGame.PixelScale * 19;
            EndMoveX = StartX + PixGame.PixelScale * 55;

            StairsUp = new StairsUp();
            StairsUp.X = StartX + PixGame.PixelScale * 10;
            StairsUp.Y = FloorBack - StairsUp.Height;
            AddObject (StairsUp);
        }
    }
}
