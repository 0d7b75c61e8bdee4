/*
 * Defines an outdoor room with a ladder and two bushes, whose right side connects toward the
 * garage only while the garage door is open.
 */
using PixelEngine;
using AdventureLib;
using Microsoft.Xna.Framework;

namespace Alone
{
    public class Backyard : Room
    {
        /// <summary>
        /// The right exit opens only when the player's bounding-box bottom has a greater y than
        /// FloorBack and the Garage's GarageDoor is open. Garage's HasLeftExit applies the same two
        /// tests from the other side.
        /// </summary>
        public override bool HasRightExit { get { return AloneGame.Instance.Player.BoundingBox.Bottom > FloorBack && (AloneGame.Instance.GetRoom ("Garage") as Garage).GarageDoor.Open; } }

        public Backyard () : base (-RoomWidth * 2, -10000, "Backyard")
        {
            HasLeftExit = true;
            HasRightExit = false;

            {
                Ladder L = new Ladder();
                L.X = StartX + PixGame.PixelScale * 50;
                L.Y = FloorMid - L.Height;
                AddObject (L);
            }

            {
                SimpleObject Bush = new SimpleObject ("FlowerBush");
                Bush.X = StartX + PixGame.PixelScale * 40;
                Bush.Y = FloorBack - Bush.Height;
                AddObject (Bush);
            }

            {
                SimpleObject Bush = new SimpleObject ("FlowerBush");
                Bush.X = StartX + PixGame.PixelScale * 90;
                Bush.Y = FloorBack - Bush.Height;
                AddObject (Bush);
            }
        }

        public override bool HasObjectRight(float y)
        {
            return y > FloorBack && (AloneGame.Instance.GetRoom ("Garage") as Garage).GarageDoor.Open;
        }
    }
}
