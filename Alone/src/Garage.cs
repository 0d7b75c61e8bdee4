/*
 * Builds the garage: a side door on its right edge, a car, a big door hanging past its left edge,
 * a wall switch that toggles it, shelves, and a fridge holding the item Kitchen's table accepts.
 * Exits depend on the player's position and the big door, and neighbouring rooms read both doors
 * for their edges.
 */
using PixelEngine;
using AdventureLib;
using Microsoft.Xna.Framework;

namespace Alone
{
    public class Garage : Room
    {
        public SideDoor SideDoor {
            get;
            private set;
        }
        public GarageDoor GarageDoor {
            get;
            private set;
        }

        /// <summary>
        /// The left exit needs the player's bottom to have a greater y than FloorBack and the big
        /// door to be open; the right exit needs only the first test.
        /// </summary>
        public override bool HasLeftExit { get { return AloneGame.Instance.Player.BoundingBox.Bottom > FloorBack && GarageDoor.Open; } }
        public override bool HasRightExit { get { return AloneGame.Instance.Player.BoundingBox.Bottom > FloorBack; } }

        public Garage () : base (-RoomWidth, -10000, "Garage")
        {
            HasLeftExit = false;
            HasRightExit = true;

            SideDoor = new SideDoor();
            SideDoor.X = EndX - SideDoor.Width;
            SideDoor.Y = FloorFront - SideDoor.Height;
            AddObject (SideDoor);

            {
                SimpleObject Car = new Car ();
                Car.X = StartX + PixGame.PixelScale * 10;
                Car.Y = FloorMid - Car.Height;
                AddObject (Car);
            }

            GarageDoor = new GarageDoor();
            // Placed so that all but two pixel-scale units of the door lie left of StartX.
            GarageDoor.X = StartX - GarageDoor.Width + PixGame.PixelScale * 2;
            GarageDoor.Y = FloorFront - GarageDoor.Height;
            AddObject (GarageDoor);

            WallSwitch Switch = new WallSwitch();
            Switch.ActionString = "Use Door Control";
            Switch.SwitchAction = () =>
            {
                PixGame.Instance.PlaySound ("Click", Volume);
                GarageDoor.Toggle();
            };
            Switch.X = StartX + PixGame.PixelScale * 55;
            Switch.Y = FloorBack - PixGame.PixelScale * 10;
            AddObject (Switch);

            Shelves Shelf = new Shelves();
            Shelf.X = StartX + PixGame.PixelScale * 65;
            Shelf.Y = FloorBack - Shelf.Height;
            AddObject (Shelf);

            {
                Fridge Fridge = new Fridge();
                Fridge.X = StartX + PixGame.PixelScale * 90;
                Fridge.Y = FloorBack - Fridge.Height;
                AddObject (Fridge);

                // Kids-only builds stock ice cream instead of wine; Kitchen.TableItem accepts
                // either one, so both paths can distract Mom.
                if (AppStore.IsKidsOnly)
                {
                    Fridge.AddItem (new IceCream(), true);
                }
                else
                {
                    Fridge.AddItem (new WineBottle(), true);
                }
            }

            // Reads the Hallway's Lamp during construction, so Hallway must already be available
            // through GetRoom when Garage is built, or the as-cast yields null and this call
            // throws.
            Shelf.ItemInteract ( (AloneGame.Instance.GetRoom("Hallway") as Hallway).Lamp);
        }

        public override bool HasObjectRight (float y)
        {
            return HasRightExit && SideDoor.Open;
        }

    }
}
