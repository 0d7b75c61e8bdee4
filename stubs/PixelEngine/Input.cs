// Stand-in for the maker's PixelEngine: named inputs fed by the keyboard and by touch buttons,
// and the touches and gestures of the touch screen.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace PixelEngine
{
    public enum EPixTouchState { Pressed, Moved, Released, Cancelled }

    public enum EPixGestureType { Tap, DoubleTap }

    public class PixTouch
    {
        public int TouchID { get; set; }
        public Vector2 Position { get; set; }
        public EPixTouchState TouchState { get; set; }
    }

    public class PixGesture
    {
        public EPixGestureType GestureType { get; set; }
        public Vector2 Position { get; set; }
    }

    /// <summary>
    /// Inputs by name. A name is down while one of its keys or a touch button of that name is held;
    /// it was clicked in the frame it went down, or when AddPressed named it.
    /// </summary>
    public class PixInputManager
    {
        private Dictionary<string, Keys[]> bindings = new Dictionary<string, Keys[]>
        {
            { "Left", new[] { Keys.Left } },
            { "Right", new[] { Keys.Right } },
            { "Interact", new[] { Keys.X } },
            { "Item", new[] { Keys.Z } },
            { "ShowPauseMenu", new[] { Keys.Escape } },
            { "MenuBack", new[] { Keys.Escape, Keys.Back } },
            { "MenuUp", new[] { Keys.Up } },
            { "MenuDown", new[] { Keys.Down } },
            { "MenuSelect", new[] { Keys.Enter, Keys.X } },
            { "ContinueOrBack", new[] { Keys.Enter } },
            { "PurchaseGame", new[] { Keys.Y } },
            { "RateGame", new[] { Keys.R } },
            { "MoreGames", new[] { Keys.M } },
            { "Interrupt", new[] { Keys.Space } },
        };
        private Dictionary<string, string[]> axes = new Dictionary<string, string[]>
        {
            { "MoveLeftRight", new[] { "Left", "Right" } },
        };

        private HashSet<string> down = new HashSet<string>();
        private HashSet<string> wasDown = new HashSet<string>();
        private HashSet<string> added = new HashSet<string>();
        private HashSet<string> touchDown = new HashSet<string>();
        private bool touchPressed, touchWasPressed;
        private KeyboardState lastKeyboard;

        /// <summary>The keyboard as the host last read it.</summary>
        public KeyboardState Keyboard { get; set; }

        /// <summary>Reads the keyboard and touch buttons at the start of a frame.</summary>
        public void Update()
        {
            var held = wasDown;
            wasDown = down;
            down = held;
            down.Clear();
            foreach (var binding in bindings)
            {
                foreach (var key in binding.Value)
                {
                    if (Keyboard.IsKeyDown(key))
                    {
                        down.Add(binding.Key);
                    }
                }
            }
            down.UnionWith(touchDown);
            added.Clear();
            touchWasPressed = touchPressed;
            touchPressed = false;
            initialKey = false;
            foreach (var key in Keyboard.GetPressedKeys())
            {
                if (!lastKeyboard.IsKeyDown(key))
                {
                    initialKey = true;
                }
            }
            lastKeyboard = Keyboard;
        }

        private bool initialKey;

        /// <summary>A touch button holds or lets go of the input of its name.</summary>
        public void SetTouchDown(string name, bool isDown)
        {
            if (isDown)
            {
                touchDown.Add(name);
            }
            else
            {
                touchDown.Remove(name);
            }
        }

        /// <summary>Any touch of the screen counts as an initial input in the next frame.</summary>
        public void TouchPressed()
        {
            touchPressed = true;
        }

        public bool IsDown(string name)
        {
            return down.Contains(name);
        }

        public bool WasClicked(string name)
        {
            return added.Contains(name) || (down.Contains(name) && !wasDown.Contains(name));
        }

        public bool WasReleased(string name)
        {
            return wasDown.Contains(name) && !down.Contains(name);
        }

        public float GetAxis(string name)
        {
            string[] pair = axes[name];
            return (IsDown(pair[1]) ? 1f : 0f) - (IsDown(pair[0]) ? 1f : 0f);
        }

        public void AddPressed(string name)
        {
            added.Add(name);
        }

        /// <summary>Forgets this frame's presses; inputs still held count again only once let go.</summary>
        public void ClearPressed()
        {
            added.Clear();
            wasDown.UnionWith(down);
            initialKey = false;
            touchWasPressed = false;
        }

        /// <summary>Whether a key went down (keys) or the screen was touched (touch) this frame.</summary>
        public bool GetInitialInput(bool keys, bool touch)
        {
            return (keys && initialKey) || (touch && touchWasPressed);
        }

        /// <summary>The keyboard is the primary input on this device, not a controller.</summary>
        public bool UseControllerAsPrimaryInput()
        {
            return false;
        }

        /// <summary>Controller button images: there is no controller, so there is none.</summary>
        public PixImage GetInputImage(string name)
        {
            return null;
        }
    }
}
