// Stand-in for the handheld's host program: a 960x544 window made with MonoGame. StartGame sets
// the game up and opens the window; Update runs one frame: the keyboard and the mouse (standing in
// for the touch screen) go to the game, and what the game draws goes to the window, text through
// FontStashSharp with DejaVu Sans.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using FontStashSharp;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace PixelEngine
{
    public class PSMHost
    {
        public const int WindowWidth = 960;
        public const int WindowHeight = 544;
        public const string FontFile = "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf";

        private static HostGame host;
        // MonoGame reads the window's events only inside its own run loop; its platform's loop step is called directly.
        private static object platform;
        private static MethodInfo runLoop;
        private static FieldInfo isExiting;

        /// <summary>Reports the window's size for the reference width.</summary>
        public void SetScreenScale(int referenceWidth, out int x, out int y)
        {
            x = WindowWidth * referenceWidth / 960;
            y = WindowHeight * referenceWidth / 960;
        }

        public void StartGame(PixGame game)
        {
            host = new HostGame(game);
            host.RunOneFrame();
            platform = typeof(Game).GetField("Platform", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(host);
            runLoop = platform.GetType().GetMethod("SdlRunLoop", BindingFlags.Instance | BindingFlags.NonPublic);
            isExiting = platform.GetType().GetField("_isExiting", BindingFlags.Instance | BindingFlags.NonPublic);
            var show = (Delegate)typeof(Game).Assembly.GetType("Sdl+Window").GetField("Show", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
            show.DynamicInvoke(host.Window.Handle);
        }

        public void Update()
        {
            host.Tick();
        }

        /// <summary>Reads the window's events; closing the window ends the program.</summary>
        public static void CheckEvents()
        {
            if (host == null) return;
            runLoop.Invoke(platform, null);
            if ((int)isExiting.GetValue(platform) > 0)
            {
                System.Environment.Exit(0);
            }
        }

        private class HostGame : Game
        {
            private PixGame game;
            private GraphicsDeviceManager graphics;
            private SpriteBatch spriteBatch;
            private FontSystem fontSystem;
            private Texture2D whitePixel;
            private Dictionary<PixImage, Texture2D> textures = new Dictionary<PixImage, Texture2D>();
            private bool mouseDown, lastTapValid;
            private Vector2 pressPosition;
            private double pressTime, lastTapTime;
            private double now;

            public HostGame(PixGame game)
            {
                this.game = game;
                graphics = new GraphicsDeviceManager(this) { PreferredBackBufferWidth = WindowWidth, PreferredBackBufferHeight = WindowHeight };
                IsMouseVisible = true;
                Window.Title = "Alone";
                Deactivated += (sender, args) => game.LostControl();
            }

            protected override void Initialize()
            {
                base.Initialize();
                spriteBatch = new SpriteBatch(GraphicsDevice);
                fontSystem = new FontSystem();
                fontSystem.AddFont(File.ReadAllBytes(FontFile));
                PixFont.Measurer = (font, text) => fontSystem.GetFont(font.Size).MeasureString(text);
                whitePixel = new Texture2D(GraphicsDevice, 1, 1);
                whitePixel.SetData(new[] { Color.White });
                if (!game.Initialized) game.Initialize();
            }

            protected override void Update(GameTime gameTime)
            {
                base.Update(gameTime);
                now = gameTime.TotalGameTime.TotalSeconds;
                PixGameBase.InputManager.Keyboard = Keyboard.GetState();
                ReadMouse();
                game.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
                if (game.ExitRequested)
                {
                    System.Environment.Exit(0);
                }
            }

            /// <summary>The left button is a finger: press, move and release are touches; quick clicks are taps.</summary>
            private void ReadMouse()
            {
                var mouse = Mouse.GetState();
                var position = new Vector2(mouse.X, mouse.Y);
                bool down = mouse.LeftButton == ButtonState.Pressed;
                if (down && !mouseDown)
                {
                    pressPosition = position;
                    pressTime = now;
                    game.AddTouch(new PixTouch { TouchID = 0, Position = position, TouchState = EPixTouchState.Pressed });
                }
                else if (down)
                {
                    game.AddTouch(new PixTouch { TouchID = 0, Position = position, TouchState = EPixTouchState.Moved });
                }
                else if (mouseDown)
                {
                    game.AddTouch(new PixTouch { TouchID = 0, Position = position, TouchState = EPixTouchState.Released });
                    if (now - pressTime < 0.3 && Vector2.Distance(position, pressPosition) < 10)
                    {
                        bool doubleTap = lastTapValid && now - lastTapTime < 0.4;
                        game.AddGesture(new PixGesture { GestureType = doubleTap ? EPixGestureType.DoubleTap : EPixGestureType.Tap, Position = position });
                        lastTapValid = !doubleTap;
                        lastTapTime = now;
                    }
                }
                mouseDown = down;
            }

            protected override void Draw(GameTime gameTime)
            {
                GraphicsDevice.Clear(game.BackgroundColor.ToColor());
                game.Draw();
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.PointClamp);
                foreach (var command in game.Scene.DrawCommands)
                {
                    if (command.Text != null)
                    {
                        spriteBatch.DrawString(fontSystem.GetFont(command.Font.Size), command.Text, command.Position, command.Color.ToColor());
                    }
                    else
                    {
                        spriteBatch.Draw(GetTexture(command.Image), command.Destination, command.Source, command.Color.ToColor());
                    }
                }
                spriteBatch.End();
                base.Draw(gameTime);
            }

            private Texture2D GetTexture(PixImage image)
            {
                if (image.Path == null) return whitePixel;
                Texture2D texture;
                if (!textures.TryGetValue(image, out texture))
                {
                    texture = Texture2D.FromFile(GraphicsDevice, image.Path);
                    textures[image] = texture;
                }
                return texture;
            }
        }
    }
}
