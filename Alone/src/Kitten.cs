/*
 * Simulates a kitten that hops around a room on its own. Each Update lets the base class move it,
 * then clamps it onto the room's floor line. While awake and grounded, it may start a new jump
 * with random speeds, sometimes meowing and sometimes jumping toward a listed target that is level
 * with it. The animation sequence doubles as state: landing swaps only the two "JumpDown"
 * sequences for the matching "Stand" one, and the falling sequence is picked from the signs of DY
 * and DX. The static Targets list and the meow chooser are shared by every kitten.
 */
using System;
using System.Collections.Generic;
using PixelEngine ;
using AdventureLib ;
namespace Alone
{
    /// <summary>Fluffy little kitty.</summary>
    public class Kitten : MovingRoomObject
    {
        /// <summary>Chooser for meow sounds.</summary>
        private static RandomBucket<string> meowBucket = new RandomBucket<string>(PixGameBase.Random)
            .Add("Meow1", 1)
            .Add("Meow2", 1)
        ;

        /// <summary>Things that kitten chases.</summary>
        public static List<RoomObject> Targets = new List<RoomObject>();

        /// <summary>Used for gravity.</summary>
        private bool onGround;

        /// <summary>Goes to sleep.</summary>
        private bool sleeping;

        /// <summary>Goes to sleep.</summary>
        public bool Sleeping
        {
            get { return sleeping; }
            private set { sleeping = value; }
        }

        /// <summary>Constructor.</summary>
        public Kitten()
        {
            // Graphics
            onGround = true;
            // Each sequence holds a single frame, so facing and jump phase are shown by switching
            // sequences rather than by playing frames in turn.
            Animation = new PixAnimation(PixGame.Instance.GetImage("Kitten"), 8*PixGame.PixelScale, 7*PixGame.PixelScale);
            Animation.AddSequence("StandRight", new int[] {0}, 0f, false);
            Animation.AddSequence("JumpUpRight", new int[] {1}, 0f, false);
            Animation.AddSequence("JumpDownRight", new int[] {2}, 0f, false);
            Animation.AddSequence("StandLeft", new int[] {5}, 0f, false);
            Animation.AddSequence("JumpUpLeft", new int[] {4}, 0f, false);
            Animation.AddSequence("JumpDownLeft", new int[] {3}, 0f, false);

            // Physics
            Gravity = PixGame.PixelScale * 11 * 11;

            // Depth
            Depth = 0.3f;
            }

            /// <summary>Goes to sleep.</summary>
        public void Sleep()
        {
            // Only horizontal speed is cleared, so a kitten put to sleep in mid-jump still falls
            // and lands; Sleeping then blocks every later random jump, and nothing here clears it
            // again.
            DX = 0f;
            Sleeping = true;
            }

            /// <summary>Update.</summary>
        public override void Update(float secondsElapsed)
        {
            // From parent
            base.Update(secondsElapsed);

            // Ground
            if (Y + height > Room.FloorMid)
            {
                // Once the bottom edge passes the floor line, all motion stops and the bottom is
                // snapped exactly onto Room.FloorMid, so the kitten never sinks below it between
                // frames.
                DX = 0f ;
                DY = 0f ;
                Y = Room.FloorMid - height;
                // Only a falling sequence is replaced; the facing is kept from the jump direction.
                if (Animation.CurrentSequence.Name == "JumpDownRight") Animation.PlaySequence("StandRight");
                else if (Animation.CurrentSequence.Name == "JumpDownLeft") Animation.PlaySequence("StandLeft");
                onGround = true;
                }

            // Random jump
            if (Sleeping == false && onGround && PixGameBase.Random.Next() < 0.05f)
            {
                // Cleared at launch so only one jump starts; it becomes true again only when the
                // floor check above catches the kitten.
                onGround = false;

                // Meow
                if (PixGameBase.Random.Next() < 0.5f)
                {
                    PixGame.Instance.PlaySound(meowBucket.Choose(), Room.Volume);
                    }

                // Chase after something?
                bool goRight = PixGameBase.Random.Next() < 0.5f;
                float dist, dd;
                // The first target whose bottom edge is within 2 scaled pixels of the kitten's,
                // and that is either within 40 scaled pixels horizontally or in the same room,
                // sets the direction and ends the search; with no match the coin flip stands.
                foreach (var target in Targets)
                {
                    dd = Math.Abs(target.BoundingBox.Bottom - BoundingBox.Bottom);
                    if (dd < PixGame.PixelScale*2)
                    {
                        dist = target.MidX - MidX;
                        if (Math.Abs(dist) < PixGame.PixelScale*40 ||  Room == target.Room)
                        {
                            // A target exactly level in X (dist 0) sends the kitten left.
                            goRight = dist > 0 ;
                            break;
                            }
                        }
                    }

                // Jump
                if (goRight)
                {
                    // Each speed is 13 plus its own Next(20) draw, times PixelScale; for example a
                    // draw of 7 with PixelScale 2 gives 40.
                    DX = (13+PixGameBase.Random.Next(20))*PixGame.PixelScale;
                    Animation.PlaySequence("JumpUpRight");
                    }
                else
                {
                    DX = -(13+PixGameBase.Random.Next(20))*PixGame.PixelScale;
                    Animation.PlaySequence("JumpUpLeft");
                    }
                // A negative DY launches the kitten upward against the positive Gravity set in the
                // constructor.
                DY = -(13+PixGameBase.Random.Next(20))*PixGame.PixelScale;
                }

            // Jumping animations
            if (DY > 0)
            {
                // Once DY turns positive the kitten is falling; a DX of exactly 0 picks the
                // right-facing sequence.
                if (DX < 0)
                {
                    Animation.PlaySequence("JumpDownLeft");
                    }
                else
                {
                    Animation.PlaySequence("JumpDownRight");
                    }
                }
        }
    }
}
