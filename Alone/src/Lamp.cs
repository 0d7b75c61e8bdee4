using AdventureLib;
using PixelEngine;
using System;

namespace Alone
{
    public class Lamp : InventoryItem
    {
        /// <summary>
        /// Optional listener that receives the new on/off state after each switch.
        /// </summary>
        Action<bool> switchAction;
        bool on;

        public Action<bool> SwitchAction
        {
            get { return switchAction; }
            set { switchAction = value; }
        }

        public bool On
        {
            get { return on; }
            set { on = value; }
        }

        public override string ActionString
        {
            get { return On ? "Turn Lamp off" : "Turn Lamp on"; }
        }

        /// <summary>
        /// Implements a lamp item that toggles on and off when used, swaps between its Off and On
        /// frames, and reports each new state to an optional SwitchAction listener. The lamp always
        /// starts off when added to the game. Removing it forces it off and reports that to the
        /// listener, so whatever it drives is reset.
        /// </summary>
        public Lamp()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("Lamp"), 7 * PixGame.PixelScale, 8 * PixGame.PixelScale);
            Animation.AddSequence("Off", new int[] { 0 });
            Animation.AddSequence("On", new int[] { 1 });

            Name = "Lamp";
            IsInteractable = true;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            On = false;
            Animation.PlaySequence("Off");
        }

        public override void RemovedFromGame()
        {
            On = false;
            SwitchAction(On);
            base.RemovedFromGame();
        }

        public override void Interact(PixelEngine.PixEntity entity)
        {
            base.Interact(entity);

            if (On)  // turn off
            {
                On = false;
                Animation.PlaySequence("Off");
            }
            else  // turn on
            {
                On = true;
                Animation.PlaySequence("On");
            }

            // The listener is optional here, so a lamp with no listener only changes its sprite.
            if (SwitchAction != null)
            {
                SwitchAction(On);
            }
        }
    }
}
