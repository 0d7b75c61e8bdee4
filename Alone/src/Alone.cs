/*
 * Builds the interactive scenery for an adventure game, from a Christmas tree puzzle and its wall
 * socket to an inflatable Santa, the neighbor's tree, a snowman, stockings, a toolbox and falling
 * snow. The tree puzzle runs in steps: the socket must be unplugged, the bad bulb removed, and a
 * light inserted, and then Update makes the tree twinkle once the socket is plugged back in.
 * Several classes keep their state in the name of the current animation sequence, so a
 * PlaySequence call changes both the picture and the logic. XmasTree creates its XmasPresents
 * companion and adds it to the scene and removes it together with itself. SnowParticle wraps each
 * flake around the camera view so that a fixed set of flakes keeps falling.
 */
using System;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;
using AdventureLib;

using _PixGame = PixelEngine.PixGame;

namespace Alone
{
    public class XmasTree : InteractableEntity
    {
        /// <summary>
        /// Stays true until the player removes the bad bulb. It decides ActionString and blocks
        /// inserting a light.
        /// </summary>
        bool broken = true;
        /// <summary>
        /// Counts down to the next spark. It starts at 0, so the first plugged-in Update with a
        /// positive elapsed time sparks at once.
        /// </summary>
        float zapSeconds;

        /// <summary>
        /// Must be assigned before Update, Interact, ItemInteract or Ready run, because each of
        /// them reads its Plugged state with no null check.
        /// </summary>
        WallSocket wallSocket;
        public WallSocket WallSocket { get { return wallSocket; } set { wallSocket = value; } }

        bool repaired = false;
        public bool Repaired { get { return repaired; } private set { repaired = value; } }

        /// <summary>
        /// Repaired can only become true after broken is cleared, so Ready needs all three puzzle
        /// steps done.
        /// </summary>
        public bool Ready { get { return Repaired && WallSocket.Plugged; } }

        XmasPresents xmasPresents;
        public XmasPresents XmasPresents { get { return xmasPresents; } private set { xmasPresents = value; } }

        public override string ActionString
        {
            get { return broken ? "Remove Bad Bulb" : null; }
        }

        public XmasTree()
        {
            // Each frame is 12 by 20 pixels scaled by PixelScale. Twinkle cycles frames 0 to 2 and
            // loops, while each Zap shows frame 1 or 2 and then returns to frame 0.
            this.Animation = new PixAnimation(PixGame.Instance.GetImage("XmasTree"), 12 * PixGame.PixelScale, 20 * PixGame.PixelScale);
            this.Animation.AddSequence("Off", new int[] { 0 }, 0);
            this.Animation.AddSequence("Twinkle", new int[] { 0, 1, 2 }, 1.0f, true);
            this.Animation.AddSequence("Zap1", new int[] { 1, 0 }, 5.0f);
            this.Animation.AddSequence("Zap2", new int[] { 2, 0 }, 5.0f);

            this.CollisionPriority = 3f/4;

            // The presents are created here but are only positioned and added to the scene in
            // AddedToGame, once the tree has a scene and a room.
            this.XmasPresents = new XmasPresents();
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            // Sets the presents one scaled pixel left of the tree, with their bottom edge lined up
            // with the tree's bounding box bottom.
            this.XmasPresents.X = X - PixelScale;
            this.XmasPresents.Y = BoundingBox.Bottom - this.XmasPresents.Height;
            this.Scene.AddObject(XmasPresents);
            this.XmasPresents.Room = this.Room;
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();

            PixGame.Instance.RemoveObject(this.XmasPresents);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Plugged and broken gives random sparks. Plugged and repaired switches to Twinkle.
            // Unplugged forces Off on every frame. Plugged with the bulb removed but no light yet
            // changes nothing, so the tree stays on its last sequence.
            if (wallSocket.Plugged)
            {
                if (broken)
                {
                    zapSeconds -= secondsElapsed;
                    if (zapSeconds < 0)
                    {
                        // Compares Next against 0.5 to choose one of the two zap sequences.
                        if (PixGame.Random.Next() < .5f)
                            Animation.PlaySequence("Zap1");
                        else
                            Animation.PlaySequence("Zap2");

                        PixGame.Instance.PlaySound("Spark", Volume);
                        // The next spark comes after 0.5 seconds plus twice the random value. For
                        // example, a value of 0.25 gives 1 second.
                        zapSeconds = .5f + PixGame.Random.Next() * 2;
                    }
                }
                else if (repaired && Animation.CurrentSequence.Name != "Twinkle")
                {
                    // The sequence-name check keeps this from repeating on every frame. Unplugging
                    // sets Off, so plugging in again replays Twinkle and calls AwardAchievement
                    // again.
                    if (AppStore.AchievementInterface != null)
                        AppStore.AchievementInterface.AwardAchievement("XmasTree");
                    Animation.PlaySequence("Twinkle");
                }
            }
            else
            {
                Animation.PlaySequence("Off");
            }
        }

        public override void Interact(RoomObject entity)
        {
            base.Interact(entity);

            // Only the player can remove the bulb, and only while the socket is unplugged. Success
            // just clears broken and gives no item.
            if (broken && entity is AlonePlayer)
            {
                if (wallSocket.Plugged)
                {
                    AdventureGameState.Instance.Player.SayText("I don't want to\nelectrocute myself!", 2);
                }
                else
                {
                    broken = false;

                    PixGame.Instance.PlaySound("Click", Volume);
                }
            }
        }

        /// <summary>
        /// Both items are offered here. Whether the light is actually accepted is decided in
        /// ItemInteract.
        /// </summary>
        public override bool CanItemInteract(InventoryItem item)
        {
            return item is XmasLight || item is BrotherPresent;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            if (item is XmasLight)
                return "Insert Xmas Light";
            else if (item is BrotherPresent)
                return "Put Present under Tree";
            return null;
        }

        public override void ItemInteract(InventoryItem item)
        {
            if (item is XmasLight)
            {
                // The plug is checked before broken, so a plugged, broken tree gives the
                // electrocution line rather than the no-place line.
                if (wallSocket.Plugged)
                {
                    AdventureGameState.Instance.Player.SayText("I don't want to\nelectrocute myself!", 2);
                }
                else if(broken)
                {
                    AdventureGameState.Instance.Player.SayText("There's no place\nto put it!", 2);
                }
                else
                {
                    // The light is used up only on this success path. Refusals leave it in the
                    // player's hand.
                    AdventureGameState.Instance.Player.Item = null;
                    Repaired = true;
                    PixGame.Instance.PlaySound("Click", Volume);
                }
            }
            else if (item is BrotherPresent)
            {
                // The present has no precondition. Switching the presents to WithBrother is what
                // makes XmasPresents.HasBrother true.
                if (AppStore.AchievementInterface != null)
                    AppStore.AchievementInterface.AwardAchievement("XmasPresent");

                AdventureGameState.Instance.Player.Item = null;
                PixGame.Instance.PlaySound("Click", Volume);
                this.XmasPresents.Animation.PlaySequence("WithBrother");

                // Passes the presents object and a callback to Brother. The callback makes him say
                // the line.
                Brother.Instance.StartFindObject(XmasPresents, delegate()
                {
                    Brother.Instance.SayText("Yay, another Present!", 2);
                });
            }
        }
    }

    public class XmasPresents : RoomObject
    {
        /// <summary>
        /// Reads its state from the current sequence name, and only XmasTree.ItemInteract plays
        /// WithBrother.
        /// </summary>
        public bool HasBrother { get { return Animation.CurrentSequence.Name == "WithBrother"; } }

        public XmasPresents()
        {
            this.Animation = new PixAnimation(PixGame.Instance.GetImage("XmasPresents"), 14 * PixGame.PixelScale, 4 * PixGame.PixelScale);
            this.Animation.AddSequence("WithoutBrother", new int[] { 0 }, 0);
            this.Animation.AddSequence("WithBrother", new int[] { 1 }, 0);

            this.Depth -= .01f;
        }
    }

    public class WallSocket : InteractableEntity
    {
        /// <summary>
        /// Reads its state from the sequence name, which Interact toggles. XmasTree reads this
        /// property in its Update, Interact, ItemInteract and Ready.
        /// </summary>
        public bool Plugged { get { return Animation.CurrentSequence.Name == "Plugged"; } }

        public override string ActionString
        {
            get { return Plugged ? "Unplug Xmas Tree" : "Plug in Xmas Tree"; }
        }

        public WallSocket()
        {
            this.Animation = new PixAnimation(PixGame.Instance.GetImage("WallSocket"), 19 * PixGame.PixelScale, 6 * PixGame.PixelScale);
            Animation.AddSequence("Plugged", new int[] { 0 }, 0);
            Animation.AddSequence("Unplugged", new int[] { 1 }, 0);

            Depth += .01f;
        }

        /// <summary>
        /// Toggles on any interaction, with no check on who interacts, and plays the same click
        /// either way.
        /// </summary>
        public override void Interact(RoomObject entity)
        {
            base.Interact(entity);

            if (Plugged)
            {
                Animation.PlaySequence("Unplugged");
            }
            else
            {
                Animation.PlaySequence("Plugged");
            }

            PixGame.Instance.PlaySound("Click", Volume);
        }
    }

    public class Santa : InteractableEntity
    {
        /// <summary>
        /// A looping sound started in AddedToGame. Update sets its volume each frame, and it is
        /// stopped and set to null on removal or collapse.
        /// </summary>
        PixSoundInstance sleighBells;
        /// <summary>
        /// Seconds until the next ho-ho-ho, so the first one comes 2 seconds after the Santa starts
        /// updating.
        /// </summary>
        float nextHo = 2;
        
        /// <summary>
        /// Static, so it is shared by every Santa instance and outlasts this object. A Santa added
        /// to the game after the collapse never starts the sleigh bells.
        /// </summary>
        public static bool Collapsed { get; set; }

        public Santa()
        {
            this.Animation = new PixAnimation(PixGame.Instance.GetImage("Santa"), 22 * PixGame.PixelScale, 29 * PixGame.PixelScale);
            Animation.AddSequence("Bobble", new int[] { 0, 1, 0, 2, 2, 0, 0, 1, 1, 0, 0, 0, 2 }, 1, true);
            Animation.AddSequence("Collapse", new int[] { 0, 3, 4 }, 1, false);

            this.Name = "Inflatable Santa";
            this.LookAtString = "Mr. Peabody has such\npoor taste...";
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            if (!Collapsed)
            {
                // Starts silent. Update then sets the volume to Volume on each frame.
                sleighBells = PixGame.Instance.StartSound("SleighBells", true);
                sleighBells.SetVolume(0);
            }
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();

            if (sleighBells != null)
            {
                sleighBells.Stop();
                sleighBells = null;
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // The timer only runs while Santa is not collapsed. After each ho it resets to 5 plus
            // three times the random value, so 0.5 gives 6.5 seconds. The sound is skipped when
            // Volume is 0.
            if (!Collapsed && nextHo > 0)
            {
                nextHo -= secondsElapsed;
                if (nextHo <= 0)
                {
                    if (Volume > 0)
                        PixGame.Instance.PlaySound("SantaHoHoHo", Volume);
                    nextHo = 5 + PixGame.Random.Next() * 3;
                }
            }

            if (sleighBells != null)
            {
                sleighBells.SetVolume(Volume);
            }
        }

        public override bool CanItemInteract(InventoryItem item)
        {
            return item is Branch;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            if (item is Branch)
                return "Poke Santa with Branch";
            return null;
        }

        public override void ItemInteract(InventoryItem item)
        {
            if (item is Branch)
            {
                if (AppStore.AchievementInterface != null)
                    AppStore.AchievementInterface.AwardAchievement("SantaDeflated");

                AdventureGameState.Instance.Player.Item = null;

                Animation.PlaySequence("Collapse");
                // Relies on the bells started in AddedToGame. That holds on the first collapse,
                // because Collapsed was false when this instance was added.
                sleighBells.Stop();
                sleighBells = null;
                PixGame.Instance.PlaySound("SantaCollapse");

                this.LookAtString = "Much better!";
                // Set last, so Update stops the ho timer from the next frame on, and later Santa
                // instances skip the bells.
                Collapsed = true;
            }
        }
    }

    public class NeighborTree : ItemContainer
    {
        /// <summary>
        /// Decides whether RemoveItem releases the contained item, and which sequence AddedToGame
        /// plays.
        /// </summary>
        bool cut = false;

        public NeighborTree()
        {
            this.Animation = new PixAnimation(PixGame.Instance.GetImage("Tree"), 17 * PixGame.PixelScale, 24 * PixGame.PixelScale);
            Animation.AddSequence("Off", new int[] { 0 }, 0);
            Animation.AddSequence("Twinkle", new int[] { 1, 2, 2, 1, 1, 2 }, 1.5f, true);

            this.LookAtString = "Pretty poor job\nof stringing lights.";
            this.Name = "Mr. Peabody's Tree";
            ItemYOffset = Height;
            Open = true;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            // Plays the sequence again on each add, so a tree cut earlier stays dark when it
            // returns to the scene.
            Animation.PlaySequence(cut ? "Off" : "Twinkle");
        }

        /// <summary>
        /// Refuses with the electrocution line and returns false until the cord is cut. After that
        /// it makes the held Item visible at scale 1 before the base removal runs.
        /// </summary>
        public override bool RemoveItem(InventoryItem item, bool force)
        {
            if (!cut)
            {
                AdventureGameState.Instance.Player.SayText("I don't want to\nelectrocute myself!", 2);
                return false;
            }
            else
            {
                Item.Visible = true;
                Item.Scale = 1;
                return base.RemoveItem(item, force);
            }
        }

        public override bool CanItemInteract(InventoryItem item)
        {
            return item is WireCutters;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            if (item is WireCutters)
                return "Cut Power Cord";
            return null;
        }

        public override void ItemInteract(InventoryItem item)
        {
            if (item is WireCutters)
            {
                // Cutting uses up the wire cutters and turns the lights off for good, since
                // nothing on this class sets cut back to false.
                cut = true;
                PixGame.Instance.PlaySound("Click", Volume);
                Animation.PlaySequence("Off");
                AdventureGameState.Instance.Player.Item = null;
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
        }
    }

    public class Snowman : ItemContainer
    {
        public override string LookAtString
        {
            get
            {
                // Depends on whether the container currently holds an item. With no item, the
                // snowman is missing its arm.
                return Item == null ? "Sorry about the\narm, dude!" : "We did a pretty good\njob making him.";
            }
        }

        public Snowman()
        {
            this.Image = PixGame.Instance.GetImage("Snowman");

            Open = true;
            // Places the held item 10 and 11 scaled pixels from the snowman, drawn at a depth 0.01
            // above the snowman's depth.
            ItemXOffset = PixGame.PixelScale * 10;
            ItemYOffset = PixGame.PixelScale * 11;
            ItemDepth = Depth + .01f;

            this.Name = "Snowman";
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            // Builds the text from the item's own Name. CanItemInteract limits the item to a
            // Branch.
            return "Put " + item.Name + " on Snowman";
        }

        public override bool CanItemInteract(InventoryItem item)
        {
            return item is Branch;
        }
    }

    public class Stockings : InteractableEntity
    {
        /// <summary>
        /// Reads its state from the sequence name, which ItemInteract sets to WithBrother. That
        /// change also switches LookAtString.
        /// </summary>
        public bool HasBrother { get { return Animation.CurrentSequence.Name == "WithBrother"; } }

        public override string LookAtString
        {
            get
            {
                return HasBrother ? "All ready for Xmas!" : "Where is my little\nbrother's stocking?";
            }
        }

        public Stockings()
        {
            this.Animation = new PixAnimation(PixGame.Instance.GetImage("Stockings"), 17 * PixGame.PixelScale, 9 * PixGame.PixelScale);
            this.Animation.AddSequence("WithoutBrother", new int[] { 0 }, 0);
            this.Animation.AddSequence("WithBrother", new int[] { 1 }, 0);

            this.Name = "Xmas Stockings";
        }

        public override bool CanItemInteract(InventoryItem item)
        {
            return item is BrotherStocking;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            if (item is BrotherStocking)
                return "Hang up Stocking";
            return null;
        }

        public override void ItemInteract(InventoryItem item)
        {
            if (item is BrotherStocking)
            {
                if (AppStore.AchievementInterface != null)
                    AppStore.AchievementInterface.AwardAchievement("Stocking");

                AdventureGameState.Instance.Player.Item = null;
                // Plays the item's own sound instead of the click the other objects use.
                PixGame.Instance.PlaySound(item.Sound);
                Animation.PlaySequence("WithBrother");

                Brother.Instance.StartFindObject(this, delegate()
                {
                    Brother.Instance.SayText("You found my Stocking!", 2);
                });
            }
        }
    }

    public class ToolBox : InteractableEntity
    {
        Dad dad;
        /// <summary>
        /// Must be assigned before a wrench is used, because ItemInteract reads Dad.WorkingLeft
        /// with no null check.
        /// </summary>
        public Dad Dad { get { return dad; } set { dad = value; } }
        public ToolBox()
        {
            this.Image = PixGame.Instance.GetImage("ToolBox");
            this.Depth += .1f;

            this.Name = "Toolbox";
            this.LookAtString = "Dad loves his Toolbox.\nLooks like he is missing\nsomething, though...";
        }

        public override bool CanItemInteract(InventoryItem item)
        {
            return item is Wrench;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            if (item is Wrench)
                return "Put Wrench in Toolbox";
            return null;
        }

        public override void ItemInteract(InventoryItem item)
        {
            if (item is Wrench)
            {
                // The wrench is only accepted while Dad.WorkingLeft is true. Otherwise the player
                // keeps it and says a refusal line.
                if (Dad.WorkingLeft)
                {
                    AdventureGameState.Instance.Player.Item = null;
                    PixGame.Instance.PlaySound(item.Sound);

                    // Clears the hint about the missing item, and Dad.HaveWrench records the
                    // delivery.
                    LookAtString = null;
                    Dad.HaveWrench = true;
                }
                else
                {
                    AdventureGameState.Instance.Player.SayText("I don't want Dad\nto see me...", 3);
                }
            }
        }
    }

    public class InsideRoom : Room
    {
        public InsideRoom(string zone, float startX, float startY, string backdropName) : base(zone, startX, startY, backdropName)
        {
            this.BackgroundColor = new PixColor(24, 87, 104);
        }
    }

    public class OutsideRoom : Room
    {
        public OutsideRoom(string zone, float startX, float startY, string backdropName)
            : base(zone, startX, startY, backdropName)
        {
            this.BackgroundColor = new PixColor(24, 87, 104);
        }
    }

    public class SnowParticle : PixParticleType
    {
        public float Depth { get; set; }
        /// <summary>
        /// The width of the random speed band that velocities are re-rolled within in
        /// UpdateParticle. Its value is not set in this class.
        /// </summary>
        public float DriftDelta { get; set; }
        public float Gravity { get; set; }

        public SnowParticle()
        {
            Depth = .5f;
            Duration = 0;
            // The base downward speed, 4 scaled pixels per second, that vertical velocity is
            // re-rolled around.
            Gravity = PixelScale * 4;
        }

        public override void InitParticle(PixParticle particle)
        {
            base.InitParticle(particle);

            particle.Depth = Depth;
        }

        public override bool UpdateParticle(PixParticle particle, float secondsElapsed)
        {
            particle.X += particle.DX * secondsElapsed;
            particle.Y += particle.DY * secondsElapsed;

            // Wraps a flake by one screen plus one scaled pixel when it leaves the camera view.
            // With CameraY 0, ScreenHeight 480 and PixelScale 2, a flake at Y 481 moves to -1,
            // which is not below -2, so it stays just above the top. The while loops cover flakes
            // that moved more than one screen.
            while (particle.Y > PixGame.Instance.CameraY + PixGame.Instance.ScreenHeight)
                particle.Y -= PixGame.Instance.ScreenHeight + PixelScale;
            while (particle.Y < PixGame.Instance.CameraY - PixelScale)
                particle.Y += PixGame.Instance.ScreenHeight + PixelScale;

            while (particle.X > PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth)
                particle.X -= PixGame.Instance.ScreenWidth + PixelScale;
            while (particle.X < PixGame.Instance.CameraX - PixelScale)
                particle.X += PixGame.Instance.ScreenWidth + PixelScale;

            // On about one update in ten per flake, velocities are re-rolled. With DriftDelta 10
            // and a random value of 0.8, DX is -5 + 8 = 3, and DY is Gravity plus or minus half
            // the drift in the same way.
            if (PixGame.Random.Next() < .1f)
            {
                particle.DX = -DriftDelta / 2 + DriftDelta * PixGame.Random.Next();
                particle.DY = Gravity - DriftDelta / 2 + DriftDelta * PixGame.Random.Next();
            }

            return true;
        }
    }
}
