/*
 * Plays the game through GameRunner by holding and tapping keys, then checks rooms, camera,
 * sounds, doors, the ladder, carried items and the brother against scene state and the text drawn
 * in the last frame. Each test starts its own game with StartInGame and moves the girl either with
 * Place or by writing her position directly. Every move is followed by a short Run, so one update
 * has seen the new spot before any prompt is read. In these tests Right and Left walk, X interacts
 * and Z takes, uses, throws or puts away the held item.
 */
using System.Linq;
using AdventureLib;
using Microsoft.Xna.Framework.Input;
using PixelEngine;
using Xunit;

namespace Alone.Tests
{
    public class PlayTests
    {
        /// <summary>Stands the girl on the middle floor line of a room at x.</summary>
        private static void Place(AloneGame game, Room room, float x)
        {
            // Y is her top edge, so subtracting her height puts her feet on the floor line. The
            // Run at the end plays 0.1 s so that room, camera and prompt catch up with the move.
            game.Player.X = x;
            game.Player.Y = room.FloorMid - game.Player.Height;
            game.Player.Room = room;
            game.Player.Stop();
            game.Run(0.1f);
        }

        /// <summary>
        /// Takes the first item of type T held by any container in the scene and puts it straight
        /// into her hands. The item is emptied out of its container and removed from the scene
        /// first. First throws when no container holds a T.
        /// </summary>
        private static T Take<T>(AloneGame game) where T : InventoryItem
        {
            var item = game.Scene.Objects.OfType<ItemContainer>().Select(c => c.Item).OfType<T>().First();
            item.Container.RemoveItem(true);
            game.RemoveObject(item);
            game.Player.Item = item;
            return item;
        }

        [Fact]
        public void WalkingCarriesHerThroughTheRoomsWithCameraSoundsAndLines()
        {
            var game = GameRunner.StartInGame();
            var yard = (FrontYard)game.GetRoom("FrontYard");
            // Cloud positions are saved here so the assertion after the walk can require that
            // every cloud has moved.
            var clouds = game.Scene.Objects.OfType<Cloud>().ToList();
            var cloudX = clouds.Select(c => c.X).ToList();
            float x = game.Player.X;
            Assert.True(game.Shows("Finally home..."));

            game.Run(3.5f, Keys.Right);
            Assert.True(game.Player.X > x);
            Assert.Equal("WalkRight", game.Player.Animation.CurrentSequence.Name);
            Assert.Contains(game.Sounds, s => s.Name == "Step");
            Assert.Same(yard, game.CurrentRoom);
            Assert.True(game.Shows("Mr. Peabody is always mowing."));
            // The camera may overshoot the yard by a tenth of the screen width at each side. With
            // a 960-wide screen, its left edge must stay between StartX - 96 and EndX + 96 - 960.
            Assert.InRange(game.CameraX, yard.StartX - game.ScreenWidth * 0.1f, yard.EndX + game.ScreenWidth * 0.1f - game.ScreenWidth);
            Assert.InRange(game.Player.X, game.CameraX, game.CameraX + game.ScreenWidth);
            Assert.True(clouds.Select((c, i) => c.X != cloudX[i]).All(moved => moved));

            // Walking back into FrontStreet clears the arrival line. After walking right into the
            // yard again, the test expects the mowing line not to be shown a second time.
            game.Run(4.5f, Keys.Left);
            Assert.Equal("WalkLeft", game.Player.Animation.CurrentSequence.Name);
            Assert.Same(game.GetRoom("FrontStreet"), game.CurrentRoom);
            Assert.False(game.Shows("Finally home..."));
            game.Run(4.5f, Keys.Right);
            Assert.False(game.Shows("Mr. Peabody"));

            // X opens the yard's side door, which is what lets the walk right reach the living
            // room.
            game.Press(Keys.X);
            game.Run(3.5f, Keys.Right);
            Assert.Same(game.GetRoom("LivingRoom"), game.CurrentRoom);
            Assert.True(game.Shows("I just want to be quietly alone."));
            game.Press(Keys.X);
            game.Run(1f, Keys.Right);
            var kitchen = game.GetRoom("Kitchen");
            Assert.Same(kitchen, game.CurrentRoom);
            Assert.True(game.Shows("Mom's on the phone again."));
            // The latest MomPhone sound is kept so its volume can be checked again after leaving.
            // It plays at full volume in the kitchen and drops to the living room's 0.2 factor
            // once she walks back there.
            var phone = game.Sounds.Last(s => s.Name == "MomPhone");
            Assert.Equal(1f, phone.Volume);
            Assert.Equal(0.2f, game.GetRoom("LivingRoom").Volume);
            game.Run(1.5f, Keys.Left);
            Assert.Same(game.GetRoom("LivingRoom"), game.CurrentRoom);
            Assert.Equal(0.2f, phone.Volume);

            var hallway = (Hallway)game.GetRoom("Hallway");
            Place(game, hallway, hallway.StartX + 100);
            game.Run(1f, Keys.Left);
            game.Press(Keys.X);
            game.Run(1f, Keys.Left);
            Assert.Same(game.GetRoom("Bedroom"), game.CurrentRoom);
            Assert.True(game.Shows("I don't want kittens right now."));
        }

        [Fact]
        public void ARoomWithNoBackdropIsDrawnInViewWithoutOne()
        {
            var game = GameRunner.StartInGame();
            var street = game.CurrentRoom;
            // Adds a room with a null backdrop on top of the street. The frame must still draw the
            // usual text.
            game.AddObject(new Room(street.StartX, street.StartY, null));
            game.Run(0.1f);
            Assert.True(game.Shows("Finally home..."));
        }

        [Fact]
        public void SideDoorsBlockUntilOpenedAndALockedSideSaysSo()
        {
            var game = GameRunner.StartInGame();
            var yard = (FrontYard)game.GetRoom("FrontYard");
            // Five seconds of walking right is more than enough to reach the closed side door. Her
            // right edge may pass the door's middle by at most her own width, so the door must
            // have stopped her.
            game.Run(5f, Keys.Right);
            Assert.Same(yard, game.CurrentRoom);
            Assert.True(game.Player.BoundingBox.Right <= yard.SideDoor.MidX + game.Player.Width);

            game.Press(Keys.X);
            Assert.True(yard.SideDoor.Open);
            game.Run(1f, Keys.Right);
            Assert.Same(game.GetRoom("LivingRoom"), game.CurrentRoom);
            // She is moved back onto the door from the living room side and closes it. The closed
            // door then keeps the walk right on the yard side.
            game.Player.X = yard.SideDoor.X;
            game.Run(0.1f);
            game.Press(Keys.X);
            Assert.False(yard.SideDoor.Open);
            game.Run(1f, Keys.Right);
            Assert.Same(yard, game.CurrentRoom);

            var hallway = (Hallway)game.GetRoom("Hallway");
            // The hallway's side door is locked, so X leaves it shut and says so.
            Place(game, hallway, hallway.SideDoor.X - 100);
            game.Run(1f, Keys.Right);
            game.Press(Keys.X);
            Assert.False(hallway.SideDoor.Open);
            Assert.True(game.Shows("It is locked."));
        }

        [Fact]
        public void DoorsStairsAndWindowsCarryHerToTheLinkedDoor()
        {
            var game = GameRunner.StartInGame();
            var living = (LivingRoom)game.GetRoom("LivingRoom");
            Place(game, living, living.Door.X);
            game.Press(Keys.X);
            Assert.Same(game.GetRoom("Porch"), game.CurrentRoom);

            var kitchen = (Kitchen)game.GetRoom("Kitchen");
            // At the stairs Mom stops her. She stays in the kitchen, and the next line appears
            // after about three seconds.
            Place(game, kitchen, kitchen.StairsUp.X);
            Assert.True(game.Shows("Go Upstairs"));
            game.Press(Keys.X);
            Assert.Same(kitchen, game.CurrentRoom);
            Assert.True(game.Shows("Finish your homework"));
            game.Run(3.1f);
            Assert.True(game.Shows("I need to\ndistract her somehow"));

            AppStore.MarkPurchased();
            game.Press(Keys.Enter);
            Take<WineBottle>(game);
            // This spot, 40 pixel-scale units into the kitchen, is the table. The ladder test
            // later gets its table prompt at the same place. Using the wine bottle there distracts
            // Mom, and after that the stairs lead up to the hallway.
            game.Player.X = kitchen.StartX + PixGame.PixelScale * 40;
            game.Run(0.1f);
            game.Press(Keys.Z);
            Assert.True(kitchen.Mom.Distracted);
            game.Player.X = kitchen.StairsUp.X;
            game.Run(0.1f);
            game.Press(Keys.X);
            game.Run(0.1f);
            Assert.Same(game.GetRoom("Hallway"), game.CurrentRoom);

            var brotherRoom = (BedroomBrother)game.GetRoom("BedroomBrother");
            var sideWindow = game.Scene.Objects.OfType<SideWindow>().First();
            // The window takes two presses: the first opens it and the second climbs out to
            // WallOutsideBack. On the outside wall, a press brings up the climb prompt again,
            // which leads into the parents' bedroom.
            Place(game, brotherRoom, brotherRoom.StartX);
            Assert.True(game.Shows("Open Window"));
            game.Press(Keys.X);
            Assert.Same(brotherRoom, game.CurrentRoom);
            Assert.True(game.Shows("Climb Through Window"));
            game.Press(Keys.X);
            game.Run(0.1f);
            var wall = (WallOutsideBack)game.GetRoom("WallOutsideBack");
            Assert.Same(wall, game.CurrentRoom);

            game.Player.X = wall.Window.X;
            game.Run(0.1f);
            game.Press(Keys.X);
            Assert.True(game.Shows("Climb Through Window"));
            game.Press(Keys.X);
            game.Run(0.1f);
            Assert.Same(game.GetRoom("BedroomParents"), game.CurrentRoom);
        }

        [Fact]
        public void TheGarageSwitchRaisesAndLowersTheDoorToTheBackyard()
        {
            var game = GameRunner.StartInGame();
            var garage = (Garage)game.GetRoom("Garage");
            Place(game, garage, garage.StartX + 300);
            // With the garage door still shut, two seconds of walking left leaves her inside the
            // garage.
            game.Run(2f, Keys.Left);
            Assert.Same(garage, game.CurrentRoom);

            game.Player.X = game.Scene.Objects.OfType<WallSwitch>().First().X;
            game.Run(0.1f);
            Assert.True(game.Shows("Use Door Control"));
            // The four-second wait gives the door time to finish moving before Open is checked.
            // The same wait comes again when lowering it.
            game.Press(Keys.X);
            game.Run(4f);
            Assert.True(garage.GarageDoor.Open);
            game.Run(3f, Keys.Left);
            Assert.Same(game.GetRoom("Backyard"), game.CurrentRoom);

            game.Run(3f, Keys.Right);
            game.Player.X = game.Scene.Objects.OfType<WallSwitch>().First().X;
            game.Run(0.1f);
            game.Press(Keys.X);
            game.Run(4f);
            Assert.False(garage.GarageDoor.Open);
        }

        [Fact]
        public void TheLadderExtendsOnlyWhereItMayAndIsClimbedBothWays()
        {
            var game = GameRunner.StartInGame();
            // The ladder is taken off the scene and put straight into her hands. The 1.5 s run
            // after each Z drop gives the ladder time to come to rest before she stands at it.
            var ladder = game.Scene.Objects.OfType<Ladder>().First();
            game.RemoveObject(ladder);
            game.Player.Item = ladder;

            var garage = game.GetRoom("Garage");
            Place(game, garage, garage.StartX + 300);
            game.Press(Keys.Z);
            game.Run(1.5f);
            game.Player.X = ladder.X;
            game.Run(0.1f);
            // In the garage, the dropped ladder offers no extend prompt, and X gives no climb
            // prompt. Z then picks it back up.
            Assert.False(game.Shows("Extend Ladder"));
            game.Press(Keys.X);
            Assert.False(game.Shows("Climb Ladder"));
            game.Press(Keys.Z);
            Assert.Same(ladder, game.Player.Item);

            var porch = game.GetRoom("Porch");
            Place(game, porch, porch.StartX + 300);
            game.Press(Keys.Z);
            game.Run(1.5f);
            game.Player.X = ladder.X;
            game.Run(0.1f);
            // On the porch, the first X extends the ladder and the second climbs it. Her Y must
            // end up more than 20 pixel-scale units above the floor position saved just before.
            Assert.True(game.Shows("Extend Ladder"));
            game.Press(Keys.X);
            Assert.True(game.Shows("Climb Ladder"));
            float floorY = game.Player.Y;
            game.Press(Keys.X);
            Assert.True(game.Player.Y < floorY - PixGame.PixelScale * 20);

            // Walking left while up top keeps her on the porch and inside its left edge. X at the
            // ladder brings her back to exactly the floor Y.
            game.Run(3f, Keys.Left);
            Assert.Same(porch, game.CurrentRoom);
            Assert.True(game.Player.X >= porch.StartX);
            game.Player.X = ladder.X;
            game.Run(0.1f);
            game.Press(Keys.X);
            Assert.Equal(floorY, game.Player.Y);
        }

        [Fact]
        public void ThePromptShowsWhatInteractAndItemWillDo()
        {
            var game = GameRunner.StartInGame();
            var street = game.GetRoom("FrontStreet");
            float start = game.Player.X;
            // The test expects no bracketed key prompt at the starting spot.
            Assert.False(game.Shows("[x]"));
            Assert.False(game.Shows("[z]"));

            var dining = game.GetRoom("DiningRoom");
            var cupboard = game.Scene.Objects.OfType<Cupboard>().First(c => c.Room == dining);
            Place(game, dining, cupboard.X);
            // The prompt follows what Z would do: Take at the full cupboard, Put once she holds
            // the vase, and Drop once she is away from the cupboard.
            Assert.True(game.Shows("Take Vase"));
            game.Press(Keys.Z);
            Assert.True(game.Shows("Put Vase in cupboard"));
            game.Run(1f, Keys.Left);
            Assert.True(game.Shows("Drop Vase"));

            var kitchen = game.GetRoom("Kitchen");
            Place(game, kitchen, game.Scene.Objects.OfType<Fridge>().First(f => f.Room == kitchen).X);
            Assert.True(game.Shows("Open Fridge"));

            Place(game, street, start);
            Assert.False(game.Shows("[x]"));
            // A bare InteractableEntity with only a name, a look-at line and an image gets a
            // default "Look at" prompt. X then shows its LookAtString.
            var poster = new InteractableEntity { Name = "Poster", LookAtString = "What a poster." };
            poster.InitializeFromSimpleImage("KungFuPoster");
            poster.X = game.Player.X;
            poster.Y = game.Player.Y;
            street.AddObject(poster);
            game.Run(0.1f);
            Assert.True(game.Shows("Look at Poster"));
            game.Press(Keys.X);
            Assert.True(game.Shows("What a poster."));
        }

        [Fact]
        public void ItemsAreTakenThrownDroppedAndPutAway()
        {
            var game = GameRunner.StartInGame();
            var dining = game.GetRoom("DiningRoom");
            var cupboard = game.Scene.Objects.OfType<Cupboard>().First(c => c.Room == dining);
            var vase = (Vase)cupboard.Item;
            Place(game, dining, cupboard.X);
            game.Press(Keys.Z);
            Assert.Same(vase, game.Player.Item);
            Assert.Null(cupboard.Item);

            // Z is pressed after half a second of walking left, and the vase flies off. Two
            // seconds later it must be more than 10 pixel-scale units left of where it left her
            // hands. Its bottom must be on the floor line, compared to one decimal place.
            game.Run(0.5f, Keys.Left);
            game.Press(Keys.Z);
            Assert.Null(game.Player.Item);
            Assert.True(game.Contains(vase));
            float thrownFrom = vase.X;
            game.Run(2f);
            Assert.True(vase.X < thrownFrom - PixGame.PixelScale * 10);
            Assert.Equal(dining.FloorMid, vase.BoundingBox.Bottom, 1);

            game.Player.X = vase.X;
            game.Run(0.1f);
            game.Press(Keys.Z);
            Assert.Same(vase, game.Player.Item);
            game.Player.X = cupboard.X;
            game.Run(0.1f);
            game.Press(Keys.Z);
            Assert.Same(vase, cupboard.Item);
            Assert.Null(game.Player.Item);

            var kitchen = game.GetRoom("Kitchen");
            var fridge = game.Scene.Objects.OfType<Fridge>().First(f => f.Room == kitchen);
            Place(game, kitchen, fridge.X);
            // Z at the closed fridge does nothing. X opens it, Z takes the steak, and Z again puts
            // the steak back.
            game.Press(Keys.Z);
            Assert.Null(game.Player.Item);
            game.Press(Keys.X);
            game.Press(Keys.Z);
            Assert.IsType<Steak>(game.Player.Item);
            Assert.Null(fridge.Item);

            game.Press(Keys.Z);
            Assert.IsType<Steak>(fridge.Item);
            var ladder = game.Scene.Objects.OfType<Ladder>().First();
            game.RemoveObject(ladder);
            game.Player.Item = ladder;
            game.Run(0.1f);
            // Holding the ladder at the fridge gives the hands-full line, and at the table the
            // won't-fit line. In both cases the ladder stays in her hands.
            game.Press(Keys.Z);
            Assert.True(game.Shows("My hands are full!"));
            Assert.Same(ladder, game.Player.Item);

            game.Player.X = kitchen.StartX + PixGame.PixelScale * 40;
            game.Run(0.1f);
            Assert.True(game.Shows("Put Ladder on table"));
            game.Press(Keys.Z);
            Assert.True(game.Shows("That won't fit!"));
            Assert.Same(ladder, game.Player.Item);
        }

        [Fact]
        public void TheBrotherPicksUpALooseItemAndDropsItAgain()
        {
            var game = GameRunner.StartInGame();
            var room = (BedroomBrother)game.GetRoom("BedroomBrother");
            var brother = room.Brother;
            // The three-second wait lets the brother settle before the vase is set down.
            Place(game, room, room.StartX + PixGame.PixelScale * 60);
            game.Run(3f);

            // Take is only used to free the vase from its cupboard, so her hands are emptied
            // again. The vase is then put at the brother's feet, with its floor level set to his
            // bottom edge. Within half a second he must pick it up, which takes it off the scene,
            // and say his line.
            var vase = Take<Vase>(game);
            game.Player.Item = null;
            vase.X = brother.X;
            vase.Y = brother.BoundingBox.Bottom - vase.Height;
            vase.FloorLevel = brother.BoundingBox.Bottom;
            room.AddObject(vase);
            game.Run(0.5f);
            Assert.False(game.Contains(vase));
            Assert.True(game.Shows("Cool, a Vase!"));

            // Waits at most 30 half-second runs, that is 15 s, for him to drop it. The dropped
            // vase must be loose in his room and not in any container.
            for (int i = 0; i < 30 && !game.Contains(vase); i++)
            {
                game.Run(0.5f);
            }
            Assert.True(game.Contains(vase));
            Assert.Null(vase.Container);
            Assert.Same(room, vase.Room);
        }
    }
}
