using System.Collections.Generic;
using System.IO;
using System.Linq;
using AdventureLib;
using Alone;
using Microsoft.Xna.Framework.Input;
using PixelEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Alone.Tests
{
    /// <summary>Starts the game as AppMain and the host do, without a window, and plays frames.</summary>
    public static class GameRunner
    {
        public const float Frame = 1f / 60;

        public static AloneGame Start()
        {
            AppStore.ForgetPurchase();
            // A new program starts with no kitten targets; earlier tests' games leave theirs behind.
            Kitten.Targets.Clear();
            PixGameBase.Random = new PixRandom(new System.Random(1));
            PixSaveState.FilePath = Path.Combine(Path.GetTempPath(), "alone-tests", Path.GetRandomFileName(), "save.txt");
            PixSaveState.Load();
            int x, y;
            new PSMHost().SetScreenScale(960, out x, out y);
            var game = new AloneGame(x, y, EScreenSize.Large, false, true);
            game.Initialize();
            return game;
        }

        /// <summary>Starts the game and skips the intro into play.</summary>
        public static AloneGame StartInGame()
        {
            var game = Start();
            game.Run(0.1f);
            game.Press(Keys.Space);
            game.Run(0.1f);
            return game;
        }

        /// <summary>Plays frames for the given time with the keys held.</summary>
        public static void Run(this AloneGame game, float seconds, params Keys[] keys)
        {
            PixGameBase.InputManager.Keyboard = new KeyboardState(keys);
            for (float t = 0; t < seconds; t += Frame)
            {
                game.Update(Frame);
                game.Draw();
            }
            PixGameBase.InputManager.Keyboard = new KeyboardState();
        }

        /// <summary>Presses a key for one frame and lets it go in the next.</summary>
        public static void Press(this AloneGame game, Keys key)
        {
            PixGameBase.InputManager.Keyboard = new KeyboardState(key);
            game.Update(Frame);
            PixGameBase.InputManager.Keyboard = new KeyboardState();
            game.Update(Frame);
            game.Draw();
        }

        /// <summary>Puts the player on the floor of the thing's room in front of it (or up at it).</summary>
        public static void StandAt(this AloneGame game, RoomObject thing, bool up = false)
        {
            game.Player.Room = thing.Room;
            game.Player.X = thing.MidX - game.Player.Width / 2;
            game.Player.Y = (up ? thing.BoundingBox.Bottom : thing.Room.FloorMid) - game.Player.Height;
            game.MoveCameraInstantly = true;
            game.Run(0.1f);
        }

        /// <summary>The visible touch button of the input name.</summary>
        public static TouchButton Button(this AloneGame game, string name)
        {
            return Walk(game.UserInterface).OfType<TouchButton>().First(b => b.Name == name && b.Visible);
        }

        /// <summary>The element and all inside it.</summary>
        public static IEnumerable<UIElement> Walk(UIElement element)
        {
            yield return element;
            foreach (var child in element.Elements)
            {
                foreach (var inner in Walk(child)) yield return inner;
            }
        }

        /// <summary>Whether the last frame drew the text.</summary>
        public static bool Shows(this AloneGame game, string text)
        {
            return game.Scene.DrawCommands.Exists(c => c.Text != null && c.Text.Contains(text));
        }
    }
}
