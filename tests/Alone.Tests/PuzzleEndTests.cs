/*
 * Drives a started game through the late puzzles with key presses and frame runs, then checks
 * objects, shown text, sounds and awarded achievements. StartPurchased gives each game a fresh
 * AchievementInterface and marks the full game bought, so a test that checks awarded names sees
 * only its own awards. ExtendLadder, TakeLamp and StopClock each play a step that several tests
 * reuse. The Noises table pairs each complaint the bed shows with a way to end that noise. The bed
 * test and the ending test both walk that table in its order.
 */
using System;
using System.IO;
using System.Linq;
using AdventureLib;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using PixelEngine;
using Xunit;

namespace Alone.Tests
{
    /// <summary>The clock, the attic, the sink, going to bed, the ending and their achievements.</summary>
    public class PuzzleEndTests
    {
        /// <summary>
        /// AchievementInterface is replaced before MarkPurchased, so the Awarded list starts empty
        /// for this game. The Enter press leaves no popup open when the test begins.
        /// </summary>
        private static AloneGame StartPurchased()
        {
            var game = GameRunner.StartInGame();
            AppStore.AchievementInterface = new AchievementInterface();
            AppStore.MarkPurchased();
            game.Press(Keys.Enter); // the thank-you popup
            return game;
        }

        /// <summary>
        /// Single throws unless exactly one object of type T is in the scene, so each call also
        /// checks that the object is unique.
        /// </summary>
        private static T Find<T>(AloneGame game) where T : PixObject
        {
            return game.Scene.Objects.OfType<T>().Single();
        }

        // Carries the ladder from the backyard to the hallway, drops it under the trapdoor and extends it.
        private static Ladder ExtendLadder(AloneGame game)
        {
            var ladder = Find<Ladder>(game);
            game.StandAt(ladder);
            // With the player by the ladder, Z picks it up. The next Z, by the trapdoor, drops it
            // there, and two seconds of frames pass before the player goes back to it.
            game.Press(Keys.Z);
            game.StandAt(Find<Trapdoor>(game));
            game.Press(Keys.Z);
            game.Run(2f);
            game.StandAt(ladder);
            // Extend Ladder is offered only once the ladder lies under the trapdoor; the next test
            // checks that it is missing elsewhere.
            Assert.True(game.Shows("Extend Ladder"));
            game.Press(Keys.X);
            return ladder;
        }

        private static void TakeLamp(AloneGame game)
        {
            // The lamp is reached through the Hallway room rather than by a scene search, and
            // Assert.Same checks that this very object ends up in the hand.
            var lamp = (game.GetRoom("Hallway") as Hallway).Lamp;
            game.StandAt(lamp);
            game.Press(Keys.Z);
            Assert.Same(lamp, game.Player.Item);
        }

        private static void StopClock(AloneGame game)
        {
            game.StandAt((game.GetRoom("DiningRoom") as DiningRoom).Clock);
            // A new ClockKey is put straight into the hand instead of the one in the scene is
            // fetched. Z then unlocks the clock, the first X opens it and the second X stops the
            // pendulum, the same order the clock test plays.
            game.Player.Item = new ClockKey();
            game.Press(Keys.Z);
            game.Press(Keys.X);
            game.Press(Keys.X);
        }

        private static int Ticks(AloneGame game, int from)
        {
            // Counts Tick and Tock sounds from index from onward. A caller takes game.Sounds.Count
            // before running frames, so only new sounds are counted: with from 10 and two ticks
            // among sounds 10 to 13, the result is 2.
            return game.Sounds.Skip(from).Count(s => s.Name == "Tick" || s.Name == "Tock");
        }

        [Fact]
        public void TheClockKeyUnlocksTheClockAndStoppingThePendulumEndsTheTicking()
        {
            var game = StartPurchased();
            game.StandAt(Find<ClockKey>(game));
            game.Press(Keys.Z);
            Assert.IsType<ClockKey>(game.Player.Item);

            var clock = (game.GetRoom("DiningRoom") as DiningRoom).Clock;
            game.StandAt(clock);
            int sounds = game.Sounds.Count;
            // While the clock still runs, 2.5 seconds of frames must give at least two Tick or
            // Tock sounds.
            game.Run(2.5f);
            Assert.True(Ticks(game, sounds) >= 2);
            // X on the locked clock only shows a message and leaves Open false.
            game.Press(Keys.X);
            Assert.True(game.Shows("It's locked."));
            Assert.False(clock.Open);

            Assert.True(game.Shows("Unlock Grandfather Clock"));
            // Unlocking uses up the key, so the hand is empty afterwards.
            game.Press(Keys.Z);
            Assert.Null(game.Player.Item);
            game.Press(Keys.X);
            Assert.True(clock.Open);
            // Opening the clock awards nothing. ClockStopped comes only with the next X, which
            // stops the pendulum.
            Assert.DoesNotContain("ClockStopped", AppStore.AchievementInterface.Awarded);
            game.Press(Keys.X);
            Assert.False(clock.Ticking);
            Assert.Contains("ClockStopped", AppStore.AchievementInterface.Awarded);

            sounds = game.Sounds.Count;
            // Three quiet seconds with no new Tick or Tock show that the ticking ended. The
            // clock's name is no longer shown either.
            game.Run(3f);
            Assert.Equal(0, Ticks(game, sounds));
            Assert.False(game.Shows("Grandfather Clock"));
        }

        [Fact]
        public void TheLampSwitchedOnHighInTheHallwayLightsTheAtticThatTheLadderOpens()
        {
            var game = StartPurchased();
            // ExtendLadder leaves the trapdoor on its Open sequence and the ladder offering Climb
            // Ladder.
            var ladder = ExtendLadder(game);
            Assert.Equal("Open", Find<Trapdoor>(game).Animation.CurrentSequence.Name);
            Assert.True(game.Shows("Climb Ladder"));

            TakeLamp(game);
            game.StandAt(ladder);
            // X climbs while the lamp is held. A bounding-box bottom at or above AtticFloor means
            // the player stands in the attic.
            game.Press(Keys.X);
            var hallway = game.GetRoom("Hallway") as Hallway;
            Assert.True(game.Player.BoundingBox.Bottom <= hallway.AtticFloor);

            // Three seconds of walking left with the lamp off keep the player in the hallway and
            // show Too scary!.
            game.Run(3f, Keys.Left);
            Assert.Same(hallway, game.CurrentRoom);
            Assert.True(game.Shows("Too scary!"));

            // Z with the lamp in the attic, followed by a second of frames, brings up Turn Lamp
            // on. Once it is switched on there, one second of walking left reaches the Bedroom.
            game.Press(Keys.Z);
            game.Run(1f);
            Assert.True(game.Shows("Turn Lamp on"));
            game.Press(Keys.X);
            Assert.True(hallway.Lamp.On);
            game.Run(1f, Keys.Left);
            Assert.Same(game.GetRoom("Bedroom"), game.CurrentRoom);
        }

        [Fact]
        public void TheLadderOpensNothingAwayFromTheTrapdoorAndALampOnTheFloorLightsNothing()
        {
            var game = StartPurchased();
            var ladder = Find<Ladder>(game);
            game.StandAt(ladder);
            game.Press(Keys.Z);
            var hallway = game.GetRoom("Hallway") as Hallway;
            // The ladder is dropped by the kitty bed, away from the trapdoor. Extend Ladder is not
            // offered there, and X leaves the trapdoor Closed.
            game.StandAt(Find<KittyBed>(game));
            game.Press(Keys.Z);
            game.Run(2f);
            game.StandAt(ladder);
            Assert.False(game.Shows("Extend Ladder"));
            game.Press(Keys.X);
            Assert.Equal("Closed", Find<Trapdoor>(game).Animation.CurrentSequence.Name);

            // Z picks the ladder up again so that ExtendLadder can carry it to the trapdoor.
            game.Press(Keys.Z);
            ladder = ExtendLadder(game);
            TakeLamp(game);
            // The lamp is dropped by the kitty bed and switched on down there. Being on is not
            // enough: the attic walk still ends at Too scary!.
            game.StandAt(Find<KittyBed>(game));
            game.Press(Keys.Z);
            game.Run(2f);
            game.StandAt(hallway.Lamp);
            game.Press(Keys.X);
            Assert.True(hallway.Lamp.On);

            game.StandAt(ladder);
            game.Press(Keys.X);
            game.Run(3f, Keys.Left);
            Assert.Same(hallway, game.CurrentRoom);
            Assert.True(game.Shows("Too scary!"));
        }

        [Fact]
        public void TheSinkTurnsOnAndOffAndFillsTheVaseOnlyWhileRunning()
        {
            // Unlike the other tests in this class, this one starts without a purchase.
            var game = GameRunner.StartInGame();
            var vase = Find<Vase>(game);
            game.StandAt(vase);
            game.Press(Keys.Z);
            var sink = (game.GetRoom("Kitchen") as Kitchen).Sink;
            game.StandAt(sink);
            // With the vase in hand, the sink offers both an X action for the water and a Z action
            // for the vase.
            Assert.True(game.Shows("Turn Water on"));
            Assert.True(game.Shows("Drop Vase"));

            game.Press(Keys.X);
            Assert.True(sink.On);
            // Last picks the newest Faucet sound, the one this turn-on started, and it must be
            // playing and looping.
            var faucet = game.Sounds.Last(s => s.Name == "Faucet");
            Assert.True(faucet.Playing && faucet.Looping);
            Assert.True(game.Shows("Fill Vase with water"));

            // The first Z fills the vase and keeps it in the hand. A second Z on the full vase
            // only shows a message.
            game.Press(Keys.Z);
            Assert.True(vase.Full);
            Assert.Same(vase, game.Player.Item);
            game.Press(Keys.Z);
            Assert.True(game.Shows("It is already full."));

            // Turning the water off stops that same faucet sound and offers Turn Water on again.
            game.Press(Keys.X);
            Assert.False(sink.On);
            Assert.False(faucet.Playing);
            Assert.True(game.Shows("Turn Water on"));
        }

        // Each noise with what the girl says while it is left, in the order the bed asks, and how
        // it is silenced (the puzzles of the noises before the clock are tested elsewhere).
        private static (string, Action<AloneGame>)[] Noises = new (string, Action<AloneGame>)[]
        {
            ("kittens meowing", g => g.Kittens.ForEach(k => k.Sleep())),
            ("The TV will keep", g => { var lr = g.GetRoom("LivingRoom") as LivingRoom; lr.TV.Break(); lr.Dad.Sleep(); }),
            ("Mr. Peabody mowing", g => (g.GetRoom("FrontYard") as FrontYard).Neighbor.Lawnmower.On = false),
            ("yapping on the phone", g => (g.GetRoom("Kitchen") as Kitchen).Mom.DrinkWine()),
            ("brother to bed first", g => typeof(Brother).GetProperty("InBed").SetValue((g.GetRoom("BedroomBrother") as BedroomBrother).Brother, true)),
            ("That clock will", StopClock),
            ("static", g => { g.StandAt(Find<TV>(g)); g.Press(Keys.X); }),
            ("sink running", g => { g.StandAt((g.GetRoom("Kitchen") as Kitchen).Sink); g.Press(Keys.X); }),
        };

        /// <summary>
        /// Finds the single bed, stands at it and presses X. The caller reads the bed's animation
        /// or the shown text to learn whether she slept.
        /// </summary>
        private static Bed GoToBed(AloneGame game)
        {
            var bed = Find<Bed>(game);
            game.StandAt(bed);
            game.Press(Keys.X);
            return bed;
        }

        [Fact]
        public void GoingToBedNamesTheNoiseLeftUntilNoneIsThenSheSleeps()
        {
            var game = StartPurchased();
            // The sink is turned on first, so the last entry of Noises, sink running, really is
            // going when the loop reaches it.
            var sink = (game.GetRoom("Kitchen") as Kitchen).Sink;
            game.StandAt(sink);
            game.Press(Keys.X);
            // Each round sends her to bed and expects the complaint about the first noise still
            // going. The game must still be on and the bed on Default, and only then is that noise
            // silenced, so the table must stay in the order the bed asks.
            foreach (var (says, silence) in Noises)
            {
                var bed = GoToBed(game);
                Assert.True(game.Shows(says), says);
                Assert.True(game.InGame);
                Assert.Equal("Default", bed.Animation.CurrentSequence.Name);
                silence(game);
            }
            // GoToBed is not awarded while any noise is left. The final visit plays GirlSleep,
            // ends play and awards it.
            Assert.DoesNotContain("GoToBed", AppStore.AchievementInterface.Awarded);
            Assert.Equal("GirlSleep", GoToBed(game).Animation.CurrentSequence.Name);
            Assert.False(game.InGame);
            Assert.Contains("GoToBed", AppStore.AchievementInterface.Awarded);
        }

        [Fact]
        public void TheEndingFadesScrollsTheCreditsAndOffersTheEndDialog()
        {
            var game = StartPurchased();
            // Silences every noise except the last. The sink was never turned on in this game, so
            // the bed finds nothing left and she sleeps.
            foreach (var (_, silence) in Noises.Take(Noises.Length - 1)) silence(game);
            GoToBed(game);
            // Falling asleep takes the player out of the scene.
            Assert.DoesNotContain(game.Player, game.Scene.Objects);

            // At 4.2 seconds the overlay is fully opaque and the credits have not begun. Half a
            // second later the credits run, the overlay is clear, and only EndingSequence and
            // ScrollingCredits remain, in that order.
            game.Run(4.2f);
            Assert.Equal(1f, game.CurrentOverlayAlpha);
            Assert.False(game.InCredits);
            game.Run(0.5f);
            Assert.True(game.InCredits);
            Assert.Equal(0f, game.CurrentOverlayAlpha);
            Assert.True(game.Shows("Programming, Art, Sound:"));
            Assert.Equal(new[] { "EndingSequence", "ScrollingCredits" }, game.Scene.Objects.Select(o => o.GetType().Name));
            Assert.Equal(0, game.NumPopups);

            // Runs one-second steps until a popup opens, at most 300 of them. The end dialog then
            // replaces the credits text.
            for (int i = 0; i < 300 && game.NumPopups == 0; i++) game.Run(1f);
            Assert.Equal(1, game.NumPopups);
            Assert.False(game.Shows("Programming, Art, Sound:"));
            Assert.True(game.Shows("That's all Folks!"));

            // Console output is redirected so the store and link calls, written as lines, can be
            // compared. The finally block puts the real writer back even if a press throws.
            var console = Console.Out;
            var written = new StringWriter();
            Console.SetOut(written);
            try
            {
                // R and M make the rate and company-page calls. Each of the two buttons is then
                // tapped at its centre: a press frame, a release, and two more frames.
                game.Press(Keys.R);
                game.Press(Keys.M);
                foreach (var name in new[] { "Facebook", "Twitter" })
                {
                    var bounds = game.Button(name).Bounds;
                    var at = new Vector2(bounds.Center.X, bounds.Center.Y);
                    game.AddTouch(new PixTouch { Position = at, TouchState = EPixTouchState.Pressed });
                    game.Run(GameRunner.Frame);
                    game.AddTouch(new PixTouch { Position = at, TouchState = EPixTouchState.Released });
                    game.Run(2 * GameRunner.Frame);
                }
            }
            finally
            {
                Console.SetOut(console);
            }
            // Splitting on newline and trimming each line also drops any carriage return the
            // writer adds.
            Assert.Equal(new[] { "Store: rate", "Store: company page", "Open URL: http://facebook.com/examplestudio", "Open URL: http://twitter.com/ExampleStudio" },
                written.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()));
            // None of these calls closed the dialog; Enter on it is what requests the exit.
            Assert.Equal(1, game.NumPopups);
            Assert.False(game.ExitRequested);
            game.Press(Keys.Enter);
            Assert.True(game.ExitRequested);
        }
    }
}
