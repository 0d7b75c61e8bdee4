/*
 * Wraps the remote controlled car as a pickable item. When it is used outside a container, the
 * item is swapped for its RCCar entity, which is placed at the item's spot on the floor with its
 * motion cleared.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
    public class RCCarAsItem : InventoryItem
    {
        RCCar car;

        public override string ActionString
        {
            // "Control Car" is offered only while the item is not inside a container, and Interact
            // enforces the same rule.
            get { return Container == null ? "Control Car" : null; }
        }

        public RCCarAsItem()
            :base()
        {
            Name = "Remote Controlled Car";

            PixImage image = PixGame.Instance.GetImage("RCCar");
            Animation = new PixAnimation(image, 7 * PixGame.PixelScale, 5 * PixGame.PixelScale);
            Animation.AddSequence("Default", new int[] { 0 });

            car = new RCCar();
            car.CarAsItem = this;

            IsInteractable = true;
        }

        public override void Interact(PixEntity entity)
        {
            if (Container == null)
            {
                AloneGame.Instance.Player.DropItem();

                car.X = X;
                // Setting Y to FloorLevel minus the car's height puts the car's bottom on the
                // floor, and clearing DX and DY means it starts at rest.
                car.Y = FloorLevel - car.Height;
                car.DX = 0;
                car.DY = 0;
                car.Room = Room;
                PixGame.Instance.AddObject(car);

                // The item leaves the game once the car has been added, so only one form of the
                // car is present at a time.
                PixGame.Instance.RemoveObject(this);
            }
        }
    }
}
