/*
 * Builds the kitchen, where Mom blocks the upstairs door until a wine bottle or ice cream is set
 * on the table. The table's add-item callback, TableItem, swaps the stairs' open action and makes
 * Mom drink. The fridge, stove and sink are chained leftward from the right wall.
 */
using System;
using PixelEngine;
using AdventureLib;
using Microsoft.Xna.Framework;

namespace Alone
{
    public class Kitchen : Room
    {
        /// <summary>
        /// Kept as a field so TableItem can read the item placed on it.
        /// </summary>
        private Table table;

        public Door StairsUp {
            get;
            private set;
        }
        public SideDoor SideDoor {
            get;
            private set;
        }
        public Mom Mom {
            get;
            private set;
        }
        public Sink Sink {
            get;
            private set;
        }

        public Kitchen () : base (RoomWidth, 0, "Kitchen")
        {
            HasLeftExit = true;
            HasRightExit = true;
            PlayerSayText = "Mom's on the phone again.\nShe's so noisy!";

            Mom = new Mom();
            Mom.X = StartX + PixGame.PixelScale * 60;
            Mom.Y = FloorMid - Mom.Height;
            AddObject (Mom);

            StairsUp = new StairsUp();
            StairsUp.X = StartX + PixGame.PixelScale * 15;
            StairsUp.Y = FloorBack - StairsUp.Height;
            // Until TableItem replaces this action, opening the stairs makes Mom say her line,
            // passes a callback that makes the player answer, and returns false.
            StairsUp.OpenAction = (entity) =>
            {
                Mom.SayText ("Finish your homework\nbefore you go upstairs!",3,()=>{AloneGame.Instance.Player.SayText ("I don't even *have*\nhomework! I need to\ndistract her somehow...",3);});
                return false;
            };
            AddObject (StairsUp);

            {
                table = new Table();
                table.X = StartX + PixGame.PixelScale * 35;
                table.Y = FloorMid - table.Height;
                // Runs TableItem whenever an item is added; TableItem ignores anything other than
                // wine or ice cream.
                table.OnAddItem = TableItem;
                AddObject (table);
            }

            {
                SimpleObject Shelf = new SimpleObject ("KitchenShelf");
                Shelf.X = StartX + PixGame.PixelScale * 45;
                Shelf.Y = StartY + PixGame.PixelScale * 10;
                AddObject (Shelf);
            }

            Fridge Fridge = new Fridge();
            Fridge.X = EndX - Fridge.Width - PixGame.PixelScale * 10;
            Fridge.Y = FloorBack - Fridge.Height;
            AddObject (Fridge);
            Fridge.AddItem (new Steak(), true);

            SimpleObject Stove = new SimpleObject ("Stove");
            // Each appliance overlaps its right neighbour by one pixel-scale unit: with PixelScale
            // 4 and a fridge at X 500, a 30-pixel-wide stove gets X 474.
            Stove.X = Fridge.X - Stove.Width + PixGame.PixelScale;
            Stove.Y = FloorBack - Stove.Height;
            AddObject (Stove);


            Sink = new Sink();
            Sink.X = Stove.X - Sink.Width + PixGame.PixelScale;
            Sink.Y = FloorBack - Sink.Height;
            AddObject (Sink);

            SideDoor = new SideDoor();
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
            return (AloneGame.Instance.GetRoom ("LivingRoom") as LivingRoom).SideDoor.Open;
        }

        private void TableItem ()
        {
            // Only these two items count; the Garage fridge supplies one or the other depending on
            // the kids-only setting.
            if (table.Item is WineBottle ||table.Item is IceCream)
            {
                // The achievement is skipped when no achievement interface is set.
                if (AppStore.AchievementInterface != null)
                {
                    AppStore.AchievementInterface.AwardAchievement ("MomDistracted");
                }

                table.Item.CollisionEnabled = false;
                table.Open = false;
                // Replaces Mom's blocking action: trial builds now get the upstairs upsell and
                // full builds get a null action.
                StairsUp.OpenAction = PixGame.Instance.IsTrialMode ? (Func<PixEntity, bool>)(entity => AloneGame.Instance.ShowUpstairsUpsell (entity)) : null;
                Mom.DrinkWine();
            }
        }
    }
}
