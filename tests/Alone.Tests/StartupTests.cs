/*
 * Checks the game from launch into play, and the pause menu, using only key presses, frame runs
 * and what is shown or played. GameRunner.Start begins at the intro, while StartInGame begins in
 * play. The menu tests count Down presses from Resume, so they depend on the menu order: How to
 * Play, then About, then Exit two steps further down.
 */
using Microsoft.Xna.Framework.Input;
using PixelEngine;
using Xunit;

namespace Alone.Tests
{
    public class StartupTests
    {
        [Fact]
        public void IntroPlaysThenTheGameStartsOnTheFrontStreet()
        {
            // The intro plays letterboxed with a looping Bus sound. After 15.5 and then 9 more
            // seconds the sigh and the title credits show, and ten more seconds start play on
            // FrontStreet.
            var game = GameRunner.Start();
            game.Run(1f);
            Assert.False(game.InGame);
            Assert.True(game.LetterBox.Visible);
            Assert.Contains(game.Sounds, s => s.Name == "Bus" && s.Looping);

            game.Run(15.5f);
            Assert.True(game.Shows("<sigh>"));

            game.Run(9f);
            // Either of two credit texts may be showing at that moment.
            Assert.True(game.Shows("A Brarafen Software Game") || game.Shows("Quiet, Please!"));

            game.Run(10f);
            Assert.True(game.InGame);
            Assert.False(game.LetterBox.Visible);
            Assert.Same(game.GetRoom("FrontStreet"), game.CurrentRoom);
            Assert.True(game.Shows("Finally home..."));
        }

        [Fact]
        public void CreditsLeftInTheGameAfterTheLastEntryStayFinished()
        {
            var game = GameRunner.StartInGame();
            // A FadeCredits with one entry is finished after 4.5 seconds and stays finished while
            // frames keep running past its last entry.
            var credits = new FadeCredits { Credits = new[] { "Quiet, Please!" } };
            game.AddObject(credits);
            game.Run(4.5f);
            Assert.True(credits.Finished);
            game.Run(5f);
            Assert.True(credits.Finished);
        }

        [Fact]
        public void TheSkipInputSkipsTheIntro()
        {
            var game = GameRunner.Start();
            game.Run(2f);
            // Space ends the intro at once: play starts on FrontStreet and the Bus sound stops
            // playing.
            game.Press(Keys.Space);
            Assert.True(game.InGame);
            Assert.Same(game.GetRoom("FrontStreet"), game.CurrentRoom);
            Assert.DoesNotContain(game.Sounds, s => s.Name == "Bus" && s.Playing);
        }

        [Fact]
        public void EscapeOpensThePauseMenuAndBackClosesIt()
        {
            var game = GameRunner.StartInGame();
            game.Press(Keys.Escape);
            Assert.True(game.Paused);
            Assert.True(game.Shows("Resume"));
            // Without a purchase, the menu offers Buy Full Game and no Rate Game.
            Assert.True(game.Shows("Buy Full Game"));
            Assert.False(game.Shows("Rate Game"));

            float x = game.Player.X;
            // Holding Right does not move the player while the game is paused.
            game.Run(0.5f, Keys.Right);
            Assert.Equal(x, game.Player.X);

            game.Press(Keys.Escape);
            Assert.False(game.Paused);
            Assert.False(game.Shows("Resume"));
            game.Run(0.5f, Keys.Right);
            Assert.True(game.Player.X > x);
        }

        [Fact]
        public void ResumeItemClosesTheMenu()
        {
            var game = GameRunner.StartInGame();
            game.Press(Keys.Escape);
            // Enter on the first item, Resume, closes the menu.
            game.Press(Keys.Enter);
            Assert.False(game.Paused);
        }

        [Fact]
        public void HowToPlayAboutAndExitShowTheirDialogs()
        {
            var game = GameRunner.StartInGame();
            game.Press(Keys.Escape);

            game.Press(Keys.Down);
            game.Press(Keys.Enter);
            Assert.Equal(1, game.NumPopups);
            Assert.True(game.Shows("It is so noisy!"));
            game.Press(Keys.Enter);
            Assert.Equal(0, game.NumPopups);
            Assert.True(game.Paused);

            game.Press(Keys.Down);
            game.Press(Keys.Enter);
            Assert.True(game.Shows("facebook.com/ExampleStudio"));
            game.Press(Keys.Enter);
            Assert.Equal(0, game.NumPopups);

            game.Press(Keys.Down);
            game.Press(Keys.Down);
            game.Press(Keys.Enter);
            Assert.True(game.Shows("Are you sure you want to exit"));
            // Enter on the confirmation closes it without exiting. The next Enter reopens it, and
            // Y exits.
            game.Press(Keys.Enter);
            Assert.Equal(0, game.NumPopups);
            Assert.False(game.ExitRequested);

            game.Press(Keys.Enter);
            game.Press(Keys.Y);
            Assert.True(game.ExitRequested);
        }

        [Fact]
        public void LosingFocusOpensThePauseMenuSilently()
        {
            var game = GameRunner.StartInGame();
            int sounds = game.Sounds.Count;
            // LostControl pauses on the next frame. The sounds added since then include no
            // MenuSelect, so the menu opens silently.
            game.LostControl();
            game.Run(GameRunner.Frame);
            Assert.True(game.Paused);
            Assert.True(game.Shows("Resume"));
            Assert.DoesNotContain(game.Sounds.GetRange(sounds, game.Sounds.Count - sounds), s => s.Name == "MenuSelect");
        }
    }
}
