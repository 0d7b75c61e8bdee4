/*
 * Exercises the trial lock, the purchase flow and touch input with xUnit facts that drive an
 * AloneGame frame by frame. Each fact starts a game through GameRunner, then feeds it key presses,
 * touches and gestures and checks the text shown, the popup count, the pause state and the current
 * room. Store and link requests are checked in console output, which CaptureConsole redirects
 * before each request is made. DistractMom clears the kitchen's homework block, so the stairs test
 * only the trial lock; Click and Touch build every touch the facts send.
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
    /// <summary>Trial mode and the purchase, and the touch screen (the mouse's touches and taps).</summary>
    public class TrialTouchTests
    {
        [Fact]
        public void InTrialTheStairsShowTheUpsellAndBuyingAsksTheStoreButNothingUnlocks()
        {
            var game = GameRunner.StartInGame();
            var console = CaptureConsole();
            // Mom is distracted first so that a refusal at the stairs comes from the trial lock
            // and not from her homework block, which the third fact shows to be a separate lock.
            var kitchen = DistractMom(game);

            game.StandAt(kitchen.StairsUp);
            game.Press(Keys.X);
            Assert.True(game.Shows("can't go upstairs"));
            Assert.True(game.Paused);
            // Y accepts the upsell: the store request reaches the console and the popup closes,
            // yet half a second later the girl is still in the kitchen because nothing was bought.
            game.Press(Keys.Y);
            Assert.Contains("purchase", console.ToString());
            Assert.Equal(0, game.NumPopups);
            game.Run(0.5f);
            Assert.Same(kitchen, game.CurrentRoom);

            var back = game.GetRoom("BackRoomFront") as BackRoomFront;
            game.StandAt(back.StairsDown);
            game.Press(Keys.X);
            Assert.True(game.Shows("can't go downstairs"));
            // Enter dismisses this upsell without buying, and the game must come out of pause with
            // the room unchanged.
            game.Press(Keys.Enter);
            game.Run(0.5f);
            Assert.Same(back, game.CurrentRoom);
            Assert.False(game.Paused);

            game.Press(Keys.Escape);
            Assert.True(game.Shows("Buy Full Game") && !game.Shows("Rate Game"));
            game.Press(Keys.Down); game.Press(Keys.Down); game.Press(Keys.Down);
            game.Press(Keys.Enter);
            // Splitting on "purchase" gives one piece more than there are occurrences, so Length -
            // 1 counts requests: one from the upstairs popup and one from this menu entry make 2,
            // and trial mode holds because the store never confirmed.
            Assert.Equal(2, console.ToString().Split("purchase").Length - 1);
            Assert.True(game.IsTrialMode);
            Assert.True(game.Shows("Buy Full Game"));
        }

        [Fact]
        public void BuyingUnlocksTheStairsSwapsTheMenuItemAndThanksOnceAcrossARestart()
        {
            var game = GameRunner.StartInGame();
            var console = CaptureConsole();
            var kitchen = DistractMom(game);

            // Marking the purchase and running a frame lets the game notice it and show the
            // thank-you popup, which Enter then closes.
            AppStore.MarkPurchased();
            game.Run(0.1f);
            Assert.True(game.Shows("Thank you for your purchase!"));
            game.Press(Keys.Enter);
            Assert.Equal(0, game.NumPopups);

            game.Press(Keys.Escape);
            Assert.True(game.Shows("Rate Game") && !game.Shows("Buy Full Game"));
            // The same three Down presses as in the trial fact now reach the entry that replaced
            // Buy Full Game, so Enter asks the store for a rating.
            game.Press(Keys.Down); game.Press(Keys.Down); game.Press(Keys.Down);
            game.Press(Keys.Enter);
            Assert.Contains("Store: rate", console.ToString());
            game.Press(Keys.Escape);

            game.StandAt(kitchen.StairsUp);
            game.Press(Keys.X);
            game.Run(0.5f);
            Assert.Same(game.GetRoom("Hallway"), game.CurrentRoom);
            game.StandAt((game.GetRoom("BackRoomFront") as BackRoomFront).StairsDown);
            game.Press(Keys.X);
            game.Run(0.5f);
            Assert.Same(game.GetRoom("BackRoomBasement"), game.CurrentRoom);

            // The program starts again with the same saved state; the store reports the purchase again.
            PixSaveState.Load();
            // A second game is built on the reloaded saved state, and Space gets it past the start
            // screen before the purchase is reported again; no popup may appear, so the thanks
            // already given has to last across the restart.
            var again = new AloneGame(game.ScreenWidth, game.ScreenHeight, EScreenSize.Large, false, true);
            again.Initialize();
            again.Run(0.1f);
            again.Press(Keys.Space);
            AppStore.MarkPurchased();
            again.Run(0.1f);
            Assert.Equal(0, again.NumPopups);
            Assert.False(again.Shows("Thank you"));
        }

        [Fact]
        public void BuyingBeforeMomIsDistractedKeepsHerLockUntilTheWineOpensTheStairs()
        {
            var game = GameRunner.StartInGame();
            var kitchen = game.GetRoom("Kitchen") as Kitchen;
            AppStore.MarkPurchased();
            // Enter closes the thank-you popup that the early purchase raises.
            game.Press(Keys.Enter);

            game.StandAt(kitchen.StairsUp);
            game.Press(Keys.X);
            game.Run(0.5f);
            Assert.Same(kitchen, game.CurrentRoom);
            // The purchase lifts only the trial lock; Mom still sends the girl back to her
            // homework.
            Assert.True(game.Shows("Finish your homework"));

            DistractMom(game);
            game.StandAt(kitchen.StairsUp);
            game.Press(Keys.X);
            game.Run(0.5f);
            Assert.Equal(0, game.NumPopups);
            Assert.Same(game.GetRoom("Hallway"), game.CurrentRoom);
        }

        [Fact]
        public void AClickWalksTheGirlThereAndADoubleClickNearHerInteracts()
        {
            var game = GameRunner.StartInGame();
            // The target is 300 world units to the girl's right; subtracting CameraX turns it into
            // the screen position that a touch uses.
            float target = game.Player.MidX + 300;
            Click(game, new Vector2(target - game.CameraX, game.ScreenHeight / 2));
            game.Run(3f);
            // She has to stop within four scaled pixels of the target on either side.
            Assert.InRange(game.Player.MidX, target - PixGame.PixelScale * 4, target + PixGame.PixelScale * 4);

            var kitchen = game.GetRoom("Kitchen") as Kitchen;
            game.StandAt(kitchen.StairsUp);
            var her = new Vector2(game.Player.MidX - game.CameraX, game.Player.Y - game.CameraY);
            // A double tap 30 scaled pixels to her left is too far from her to interact, whereas
            // the same double tap on her raises the homework line.
            Click(game, her + new Vector2(-PixGame.PixelScale * 30, 0), true);
            game.Run(0.1f);
            Assert.False(game.Shows("Finish your homework"));
            game.StandAt(kitchen.StairsUp);
            Click(game, her, true);
            game.Run(0.1f);
            Assert.True(game.Shows("Finish your homework"));
        }

        [Fact]
        public void ThePromptMenuDialogAndLogoButtonsPressTheirInputs()
        {
            var game = GameRunner.StartInGame();
            var console = CaptureConsole();
            var kitchen = game.GetRoom("Kitchen") as Kitchen;
            game.StandAt(kitchen.StairsUp);
            float x = game.Player.X;
            // The first prompt button interacts without walking, so the girl's X must not change.
            Touch(game, game.ActionContextDisplay.Children[0].Bounds);
            game.Run(0.5f);
            Assert.True(game.Shows("Finish your homework"));
            Assert.Equal(x, game.Player.X);

            var comic = game.Scene.Objects.OfType<ComicBook>().First();
            game.StandAt(comic);
            // The second prompt button picks up the comic she stands at.
            Touch(game, game.ActionContextDisplay.Children[1].Bounds);
            Assert.Same(comic, game.Player.Item);

            Touch(game, game.Button("ShowPauseMenu").Bounds, 0.2f);
            Assert.True(game.Paused);
            // Two Down presses and Enter open the menu entry whose dialog holds the logo buttons,
            // and each button's request is then read from the console.
            game.Press(Keys.Down); game.Press(Keys.Down); game.Press(Keys.Enter);
            Touch(game, game.Button("Facebook").Bounds);
            Touch(game, game.Button("Twitter").Bounds);
            game.Run(0.1f);
            Assert.Contains("Open URL: http://facebook.com/examplestudio", console.ToString());
            Assert.Contains("Open URL: http://twitter.com/ExampleStudio", console.ToString());
            Touch(game, game.Button("ContinueOrBack").Bounds, 0.2f);
            Assert.Equal(0, game.NumPopups);
            game.Press(Keys.Escape);

            game.StandAt((game.GetRoom("BackRoomFront") as BackRoomFront).StairsDown);
            game.Press(Keys.X);
            // The upsell's PurchaseGame button sends the store request and closes the popup.
            Touch(game, game.Button("PurchaseGame").Bounds, 0.2f);
            Assert.Equal(0, game.NumPopups);
            Assert.Contains("purchase", console.ToString());
        }

        [Fact]
        public void WithTouchControlsTheArrowAndActionButtonsWork()
        {
            GameRunner.Start(); // a fresh store and saved state
            // Unlike the other facts, this game is built with the fourth argument true, and it is
            // on this game that the Right, Left and Interact buttons are used.
            var game = new AloneGame(PSMHost.WindowWidth, PSMHost.WindowHeight, EScreenSize.Large, true, true);
            game.Initialize();
            game.Run(0.1f);
            game.Press(Keys.Space);

            float x = game.Player.X;
            Touch(game, game.Button("Right").Bounds, 0.5f);
            // Holding an arrow for half a second must move her by more than 50 units.
            Assert.True(game.Player.X > x + 50);
            x = game.Player.X;
            Touch(game, game.Button("Left").Bounds, 0.5f);
            Assert.True(game.Player.X < x - 50);

            game.StandAt((game.GetRoom("Kitchen") as Kitchen).StairsUp);
            // Interact is found by walking the UI tree, matching by type and by name.
            var interact = GameRunner.Walk(game.UserInterface).OfType<TextTouchButton>().First(b => b.Name == "Interact");
            Touch(game, interact.Bounds);
            game.Run(0.1f);
            Assert.True(game.Shows("Finish your homework"));
        }

        [Fact]
        public void TouchesOnButtonsAndMenusStayTheirsAndLetGo()
        {
            var game = GameRunner.StartInGame();
            float x = game.Player.X;
            // A press held while the menu opens, twice: the button is let go each time.
            for (int i = 0; i < 2; i++)
            {
                // The press is still held while the pause menu opens, and the Resume click
                // afterwards has to work; the loop runs it twice because the button must be let go
                // each time.
                Click(game, game.Button("ShowPauseMenu").Bounds.Center.ToVector2(), false, 0.2f);
                Assert.True(game.Paused);
                // The last Resume draw command is the one on screen, and the 5-unit offset puts
                // the click inside its text.
                Click(game, game.Scene.DrawCommands.Last(c => c.Text == "Resume").Position + new Vector2(5, 5));
                Assert.False(game.Paused);
            }
            game.Run(1f);
            // If a press had stayed held she would have moved during this second.
            Assert.Equal(x, game.Player.X);

            game.Press(Keys.Escape);
            game.Press(Keys.Down);
            game.Press(Keys.Enter);
            Touch(game, game.Button("ContinueOrBack").Bounds, 0.2f);
            Assert.Equal(0, game.NumPopups);
            // With the dialog closed by touch, the menu still answers keys: Enter opens the same
            // entry again and a second Enter closes it.
            game.Press(Keys.Enter);
            Assert.Equal(1, game.NumPopups);
            game.Press(Keys.Enter);
            Assert.Equal(0, game.NumPopups);
        }

        private static StringWriter CaptureConsole()
        {
            var writer = new StringWriter();
            // Console output stays redirected for the rest of the process, so each fact that reads
            // it captures afresh.
            Console.SetOut(writer);
            return writer;
        }

        /// <summary>Puts the wine on the kitchen table with the Item key.</summary>
        private static Kitchen DistractMom(AloneGame game)
        {
            var kitchen = game.GetRoom("Kitchen") as Kitchen;
            game.Player.Item = new WineBottle();
            // She stands 40 scaled pixels past the kitchen's start, on the floor, with the wine in
            // hand, and the camera jumps there at once.
            game.Player.X = kitchen.StartX + PixGame.PixelScale * 40;
            game.Player.Y = kitchen.FloorMid - game.Player.Height;
            game.MoveCameraInstantly = true;
            game.Run(0.1f);
            // Z is the Item key, and putting the wine down has to leave Mom distracted.
            game.Press(Keys.Z);
            Assert.True(kitchen.Mom.Distracted);
            return kitchen;
        }

        /// <summary>A press and release, as the host makes them from a mouse click, with its tap gestures.</summary>
        private static void Click(AloneGame game, Vector2 at, bool twice = false, float hold = GameRunner.Frame)
        {
            // With twice set the press-and-release runs two times, and the second pass sends
            // DoubleTap instead of Tap.
            for (int n = 0; n < (twice ? 2 : 1); n++)
            {
                game.AddTouch(new PixTouch { TouchID = 0, Position = at, TouchState = EPixTouchState.Pressed });
                game.Run(hold);
                game.AddTouch(new PixTouch { TouchID = 0, Position = at, TouchState = EPixTouchState.Released });
                game.AddGesture(new PixGesture { GestureType = n == 1 ? EPixGestureType.DoubleTap : EPixGestureType.Tap, Position = at });
                // Two frames after the release let the game handle it before the next press or
                // assertion.
                game.Run(2 * GameRunner.Frame);
            }
        }

        private static void Touch(AloneGame game, Rectangle bounds, float hold = GameRunner.Frame)
        {
            // A touch lands on the centre of the bounds given.
            Click(game, bounds.Center.ToVector2(), false, hold);
        }
    }
}
