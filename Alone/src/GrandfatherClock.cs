/*
 * A grandfather clock whose pendulum must be stopped. It ticks from creation and needs the clock
 * key to unlock. After that, one interaction opens it and a second stops it for good. Ticking is
 * public for other code to read; once it is false the clock offers no action and ignores
 * interaction. The clock never holds contents, and the key is used up through ItemInteract
 * instead.
 */
using PixelEngine;
using AdventureLib;

namespace Alone
{
    public class GrandfatherClock : ItemContainer
    {
        public bool Ticking { get; private set; }

        public override string ActionString
        {
            get
            {
                // Null while stopped means no prompt; while ticking, the text depends on whether
                // the door is open.
                return Ticking ? (Open ? "Stop Pendulum" : "Open Grandfather Clock") : null;
            }
        }

        private bool locked = true;

        public GrandfatherClock()
            : base()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("GrandfatherClock"), 14 * PixGame.PixelScale, 22 * PixGame.PixelScale);
            // Both ticking sequences alternate two frames every second and pass Tick as a
            // callback.
            Animation.AddSequence("TickingClosed", new int[] { 0, 1 }, 1f, true, Tick);
            Animation.AddSequence("TickingOpen", new int[] { 2, 3 }, 1f, true, Tick);
            Animation.AddSequence("Stopped", new int[] { 4 }, 0f, false);
            Open = false;
            Ticking = true;
        }

        private void Tick()
        {
            // A CurrentFrame of 0 plays the tick sound, and any other value plays the tock.
            if (Animation.CurrentFrame == 0)
            {
                PixGame.Instance.PlaySound("Tick", Room.Volume);
            }
            else
            {
                PixGame.Instance.PlaySound("Tock", Room.Volume);
            }
        }

        public override bool CanItemInteract(InventoryItem item)
        {
            // Only the key counts as a usable item, and only while the clock is locked.
            return locked && item is ClockKey;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            if (locked && item is ClockKey)
            {
                return "Unlock Grandfather Clock";
            }
            return null;
        }

        public override bool ItemInteract(InventoryItem item)
        {
            if (locked && item is ClockKey)
            {
                locked = false;
                PixGame.Instance.PlaySound("Click");
                // Clears the player's held item, using up the key.
                AloneGame.Instance.Player.Item = null;
                return true;
            }
            return false;
        }

        public override bool AddItem(InventoryItem item, bool force)
        {
            // Always refuses, so the clock never holds an item.
            return false;
        }

        public override void Interact(PixEntity entity)
        {
            base.Interact(entity);

            if (!(entity is AlonePlayer))
                return;

            // Once stopped, the clock ignores further interaction.
            if (!Ticking)
                return;

            // Locked clocks only complain. An unlocked, closed clock opens, and an open one awards
            // the achievement, stops and closes.
            if (Open)
            {
                if (AppStore.AchievementInterface != null)
                {
                    AppStore.AchievementInterface.AwardAchievement("ClockStopped");
                }
                Animation.PlaySequence("Stopped");
                Ticking = false;
                Open = false;
            }
            else
            {
                if (locked)
                {
                    AloneGame.Instance.Player.SayText("It's locked.", 2f);
                }
                else
                {
                    PixGame.Instance.PlaySound("Click");
                    Animation.PlaySequence("TickingOpen");
                    Open = true;
                }
            }
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            Animation.PlaySequence("TickingClosed");
        }
    }
}
