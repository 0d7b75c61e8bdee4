/*
 * Plays the earlier puzzles with key presses. Each test starts a game in play, often moves objects
 * or puts items straight into the hand to skip walking to them, and checks state, shown text,
 * sounds and awarded achievements. The constructor installs a fresh AchievementInterface on the
 * static AppStore before every test, and Dispose resets IsKidsOnly, because xUnit builds a new
 * instance per test while these statics persist. Key pairs each press with a tenth of a second of
 * frames. Seen polls frame by frame for a text or image. Steady or a seeded PixRandom replaces
 * PixGameBase.Random so that random movement repeats from run to run.
 */
using System;
using System.Linq;
using AdventureLib;
using Microsoft.Xna.Framework.Input;
using PixelEngine;
using Xunit;

namespace Alone.Tests
{
    /// <summary>The TV and Dad, the lawnmower, Mom, the kittens and the brother, played with the keys.</summary>
    public class PuzzleTests : IDisposable
    {
        public PuzzleTests()
        {
            AppStore.AchievementInterface = new AchievementInterface();
        }

        public void Dispose()
        {
            // The Mom theory sets this to true, so it is reset here to keep later tests in the
            // same process on the normal content.
            AppStore.IsKidsOnly = false;
        }

        /// <summary>Puts the item in the player's hand.</summary>
        private static T Hold<T>(AloneGame game) where T : InventoryItem
        {
            // First, not Single: any matching object will do. An item sitting in a container is
            // taken out first, then removed from the scene so it exists only in the hand.
            var item = game.Scene.Objects.OfType<T>().First();
            if (item.Container != null) item.Container.RemoveItem(true);
            game.RemoveObject(item);
            game.Player.Item = item;
            return item;
        }

        private static T Find<T>(AloneGame game, string room = null) where T : RoomObject
        {
            // A null room matches any room. Otherwise the object's Room must be the same instance
            // that GetRoom returns.
            return game.Scene.Objects.OfType<T>().First(o => room == null || o.Room == game.GetRoom(room));
        }

        private static bool Sounding(AloneGame game, string name)
        {
            // A paused sound counts as silent here, as does one that has stopped.
            return game.Sounds.Any(s => s.Name == name && s.Playing && !s.Paused);
        }

        private static void Key(AloneGame game, Keys key)
        {
            game.Press(key);
            // A tenth of a second of frames after each press gives the game time to act on it
            // before the next assertion.
            game.Run(0.1f);
        }

        /// <summary>Plays frames until the text or image shows, for at most the given time.</summary>
        private static bool Seen(AloneGame game, string name, float seconds)
        {
            // The check runs after each frame, so true means the name appeared within the given
            // seconds, rounded up to whole frames. The name may match shown text or the image name
            // of a draw command.
            for (float t = 0; t < seconds; t += GameRunner.Frame)
            {
                game.Run(GameRunner.Frame);
                if (game.Shows(name) || game.Scene.DrawCommands.Any(c => c.Image != null && c.Image.Name == name)) return true;
            }
            return false;
        }

        /// <summary>Random answers that hold still: no kitten jumps, the brother never wanders off.</summary>
        private class Steady : Random
        {
            /// <summary>
            /// NextDouble always returns 0.5 and Next(max) always returns max / 2 in integer
            /// division; Next(7), for example, returns 3.
            /// </summary>
            public override double NextDouble() { return 0.5; }
            public override int Next(int max) { return max / 2; }
        }

        [Fact]
        public void ShortingTheDishBreaksTheTvPutsDadToSleepAndStartsTheSunset()
        {
            var game = GameRunner.StartInGame();
            var living = (LivingRoom)game.GetRoom("LivingRoom");
            game.StandAt(living.TV);
            // X switches the TV off, but within a second it is back on. Over the next eleven
            // seconds it keeps adding Click sounds.
            Key(game, Keys.X);
            Assert.False(living.TV.On);
            game.Run(1f);
            Assert.True(living.TV.On);
            int clicks = game.Sounds.Count(s => s.Name == "Click");
            game.Run(11f);
            Assert.True(game.Sounds.Count(s => s.Name == "Click") > clicks);

            var ladder = Find<Ladder>(game);
            var dish = Find<SatteliteDish>(game);
            var porch = dish.Room;
            // The ladder is placed straight under the dish on the porch instead of being carried
            // there. Setting Y to FloorMid minus its height rests its bottom on the floor.
            ladder.Room = porch;
            ladder.X = dish.X;
            ladder.Y = porch.FloorMid - ladder.Height;
            ladder.FloorLevel = porch.FloorMid;
            Hold<Screwdriver>(game);
            game.StandAt(ladder);
            // Two X presses at the ladder bring up the screwdriver action. Z then shorts the
            // antenna, uses up the screwdriver, breaks the TV, starts static and snoring, and
            // awards DishBroken.
            Key(game, Keys.X);
            Key(game, Keys.X);
            Assert.True(game.Shows("Short out TV Antenna with Screwdriver"));
            Key(game, Keys.Z);
            Assert.Null(game.Player.Item);
            Assert.True(living.TV.Broken);
            Assert.True(Sounding(game, "Static"));
            Assert.True(Sounding(game, "Snoring"));
            Assert.Contains("DishBroken", AppStore.AchievementInterface.Awarded);

            game.StandAt(living.TV);
            // Nine seconds by the TV bring the sunset: the living-room window plays Sunset and the
            // background red falls between 1 and 40.
            game.Run(9f);
            Assert.Equal("Sunset", Find<InsideWindow>(game, "LivingRoom").Animation.CurrentSequence.Name);
            Assert.InRange(game.BackgroundColor.R, 1f, 40f);
            Assert.True(Seen(game, "Z", 3f));
            // With the TV broken, X switches it off, and two seconds later the static has stopped.
            Key(game, Keys.X);
            game.Run(2f);
            Assert.False(living.TV.On);
            Assert.False(Sounding(game, "Static"));
        }

        [Fact]
        public void TheVaseOfWaterStopsTheMowerWhileTheNeighbourSeesToTheSprinkler()
        {
            var game = GameRunner.StartInGame();
            var yard = (FrontYard)game.GetRoom("FrontYard");
            var kitchen = (Kitchen)game.GetRoom("Kitchen");
            var sprinkler = Find<Sprinkler>(game);
            var mower = yard.Neighbor.Lawnmower;
            game.StandAt(sprinkler);
            // The sprinkler stays off while the dog guards it. The steak from the kitchen fridge
            // sets the dog eating.
            Key(game, Keys.X);
            Assert.False(sprinkler.On);
            Assert.True(game.Shows("The dog seems protective"));

            game.StandAt(Find<Fridge>(game, "Kitchen"));
            Key(game, Keys.X);
            Key(game, Keys.Z);
            Assert.IsType<Steak>(game.Player.Item);
            game.StandAt(Find<Dog>(game));
            Key(game, Keys.Z);
            Assert.True(Find<Dog>(game).Eating);

            // The mower refuses the empty vase. Filled at the sink, the vase is still refused
            // while the neighbour can see, and the mower keeps running.
            var vase = Hold<Vase>(game);
            game.StandAt(mower);
            Key(game, Keys.Z);
            Assert.True(game.Shows("That won't work!"));
            game.StandAt(kitchen.Sink);
            Key(game, Keys.X);
            Key(game, Keys.Z);
            Assert.True(vase.Full);
            game.StandAt(mower);
            Key(game, Keys.Z);
            Assert.True(game.Shows("I'd love to,\nbut he'd see me!"));
            Assert.True(mower.On);

            // Once the sprinkler is on, the full vase stops the mower, and LawnmowerSputter
            // replaces the Lawnmower sound.
            game.StandAt(sprinkler);
            Key(game, Keys.X);
            Assert.True(sprinkler.On);
            game.StandAt(mower);
            Key(game, Keys.Z);
            Assert.False(mower.On);
            Assert.False(Sounding(game, "Lawnmower"));
            Assert.Contains(game.Sounds, s => s.Name == "LawnmowerSputter");
            Assert.Contains("MowerSabotaged", AppStore.AchievementInterface.Awarded);
            // Smoke must show within two seconds and the #&*@$! text within eight more. By then
            // the sprinkler is off again.
            Assert.True(Seen(game, "Smoke", 2f));
            Assert.True(Seen(game, "#&*@$!", 8f));
            Assert.False(sprinkler.On);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheGarageTreatOnTheKitchenTableEndsMomsCallAndOpensTheStairs(bool kidsOnly)
        {
            // Set before StartInGame so that the game built below uses it; the theory runs both
            // values.
            AppStore.IsKidsOnly = kidsOnly;
            var game = GameRunner.StartInGame();
            AppStore.MarkPurchased();
            Key(game, Keys.Enter);
            var kitchen = (Kitchen)game.GetRoom("Kitchen");
            // Before the treat, X at the stairs leaves the player in the kitchen.
            game.StandAt(kitchen.StairsUp);
            Key(game, Keys.X);
            Assert.Same(kitchen, game.Player.Room);

            var fridge = Find<Fridge>(game, "Garage");
            game.StandAt(fridge);
            Key(game, Keys.X);
            game.StandAt(fridge.Item);
            Key(game, Keys.Z);
            // The garage fridge holds ice cream in the kids-only game and wine otherwise, and
            // Mom's animation follows the same choice.
            Assert.IsType(kidsOnly ? typeof(IceCream) : typeof(WineBottle), game.Player.Item);
            game.StandAt(Find<Table>(game, "Kitchen"));
            Key(game, Keys.Z);
            Assert.True(kitchen.Mom.Distracted);
            Assert.Equal(kidsOnly ? "EatIceCream" : "DrinkWine", kitchen.Mom.Animation.CurrentSequence.Name);
            Assert.False(Sounding(game, "MomPhone"));
            Assert.Contains("MomDistracted", AppStore.AchievementInterface.Awarded);

            // With Mom distracted, the same X now takes the player up to the Hallway.
            game.StandAt(kitchen.StairsUp);
            Key(game, Keys.X);
            Assert.Same(game.GetRoom("Hallway"), game.Player.Room);
        }

        [Fact]
        public void YarnInTheKittyBedPutsEachKittenThatLandsInItToSleep()
        {
            var game = GameRunner.StartInGame();
            // The fixed seed 3 makes the kittens' random moves repeat on every run.
            PixGameBase.Random = new PixRandom(new Random(3));
            var bed = Find<KittyBed>(game);
            Hold<Yarn>(game);
            game.StandAt(bed);
            Key(game, Keys.Z);
            Assert.IsType<Yarn>(bed.Item);
            foreach (var kitten in game.Kittens)
            {
                // Every kitten is moved 200 units left of the bed and stood on the room's floor.
                kitten.X = bed.X - 200;
                kitten.Y = bed.Room.FloorMid - kitten.Height;
            }
            // Runs half-second steps, at most 60 of them (30 seconds), until no kitten is awake.
            // Each kitten must then lie past the bed's X and inside its right edge.
            for (int i = 0; i < 60 && game.Kittens.Any(k => !k.Sleeping); i++) game.Run(0.5f);
            Assert.All(game.Kittens, k => Assert.True(k.Sleeping && k.X > bed.X && k.BoundingBox.Right < bed.BoundingBox.Right));
            Assert.Contains("KittensAsleep", AppStore.AchievementInterface.Awarded);
        }

        [Fact]
        public void TheBrotherReadsPutsOnTheWashedPyjamasAndGoesToBed()
        {
            var game = GameRunner.StartInGame();
            PixGameBase.Random = new PixRandom(new Steady());
            var washer = Find<WashingMachine>(game);
            var dryer = Find<ClothesDryer>(game);
            var brother = ((BedroomBrother)game.GetRoom("BedroomBrother")).Brother;

            // The washer refuses the pyjamas until detergent is in. Setting Item directly empties
            // the hand between items.
            var pyjamas = Hold<Pyjamas>(game);
            game.StandAt(washer);
            Key(game, Keys.X);
            Key(game, Keys.Z);
            Assert.True(game.Shows("Nope. Not without some\ndetergent in there."));
            game.Player.Item = null;
            Hold<Detergent>(game);
            Key(game, Keys.Z);
            game.Player.Item = pyjamas;
            Key(game, Keys.Z);
            // X starts the wash, and 10.5 seconds later the pyjamas are clean but wet. The dryer
            // cycle below removes Wet and renames them Clean Pyjamas.
            Key(game, Keys.X);
            game.Run(10.5f);
            Assert.True(pyjamas.Clean && pyjamas.Wet);
            Key(game, Keys.X);
            game.StandAt(pyjamas);
            Key(game, Keys.Z);
            game.StandAt(dryer);
            Key(game, Keys.X);
            Key(game, Keys.Z);
            Key(game, Keys.X);
            game.Run(10.5f);
            Key(game, Keys.X);
            game.StandAt(pyjamas);
            Key(game, Keys.Z);
            Assert.Equal("Clean Pyjamas", game.Player.Item.Name);
            Assert.False(pyjamas.Wet);

            game.Player.Item = null;
            Hold<ComicBook>(game);
            game.StandAt(brother);
            // The player is placed 25 scaled pixels into the room and steps right briefly before
            // giving the comic book. Five seconds later the brother is in Read.
            game.Player.X = brother.Room.StartX + 25 * PixGame.PixelScale;
            game.Run(0.1f, Keys.Right);
            game.Run(3f);
            Key(game, Keys.Z);
            game.Run(5f);
            Assert.Equal(EBrotherBehavior.Read, brother.Behavior);

            // Giving the pyjamas while he reads awards BrotherAsleep at once. Getting into bed
            // takes up to six more seconds.
            game.Player.Item = pyjamas;
            game.StandAt(brother);
            Key(game, Keys.Z);
            Assert.Contains("BrotherAsleep", AppStore.AchievementInterface.Awarded);
            game.Run(6f);
            Assert.True(brother.InBed);
            Assert.Equal("BrotherAsleep", Find<BrotherBed>(game).Animation.CurrentSequence.Name);
        }

        [Fact]
        public void TheRcCarDrivesTheBrotherChasesItAndItIsPickedUpAgain()
        {
            var game = GameRunner.StartInGame();
            PixGameBase.Random = new PixRandom(new Steady());
            var brother = ((BedroomBrother)game.GetRoom("BedroomBrother")).Brother;
            var item = Find<RCCarAsItem>(game);
            game.StandAt(item);
            Key(game, Keys.Z);
            Assert.Same(item, game.Player.Item);
            // Z drops the car 60 scaled pixels into its room. X at it then hands control to the
            // car and moves the camera focus onto it.
            game.Player.X = item.Room.StartX + 60 * PixGame.PixelScale;
            Key(game, Keys.Z);
            game.Run(2f);
            game.StandAt(item);
            Key(game, Keys.X);
            var car = Assert.IsType<RCCar>(game.CameraFocusEntity);
            Assert.True(game.Player.ControllingCar);

            float x = car.X, brotherX = brother.X;
            // Driving left moves the car, and the brother follows it.
            game.Run(1.5f, Keys.Left);
            Assert.True(car.X < x);
            Assert.True(brother.X < brotherX);
            // Drives right in tenth-second steps, at most 20 of them, until Pick Up Car shows.
            // Picking the car up returns control and the camera to the player.
            for (int i = 0; i < 20 && !game.Shows("Pick Up Car"); i++) game.Run(0.1f, Keys.Right);
            Key(game, Keys.Z);
            Assert.Same(item, game.Player.Item);
            Assert.False(game.Player.ControllingCar);
            Assert.Same(game.Player, game.CameraFocusEntity);
        }
    }
}
