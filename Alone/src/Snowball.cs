/*
 * A snowball the player throws. Drop launches it with a fixed speed toward the thrower's facing.
 * While loose (no Container), each Update looks for the closest Interactable it touches: a Brother
 * says Ow or Hey and starts wandering, and a Neighbor is pelted. Hitting either, bouncing or
 * striking a wall calls Explode, which bursts particles and removes the ball.
 */
using System;
using Microsoft.Xna.Framework;
using PixelEngine;
using AdventureLib;

namespace Alone
{
    public class Snowball : AdventureLib.InventoryItem
    {
        /// <summary>
        /// Replaces the drop label with a throw label.
        /// </summary>
        public override string DropActionString
        {
            get
            {
                return "Throw Snowball";
            }
        }

        public Snowball()
            : base("Snowball")
        {
            Name = "Snowball";
        }

        public override bool CheckLeftEdge()
        {
            // Reports an edge for leftward motion in FrontStreet and, in CheckRightEdge, for
            // rightward motion on the Porch; everything else goes to the base checks.
            if (Room is FrontStreet && DX < 0)
            {
                return true;
            }
            return base.CheckLeftEdge();
        }

        public override bool CheckRightEdge()
        {
            if (Room is Porch && DX > 0)
            {
                return true;
            }
            return base.CheckRightEdge();
        }
        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Hit checks run only for a loose ball, not one being carried.
            if (Container == null)
            {
                var hitObject = Scene.CheckClosestCollision(this, "Interactable");
                if (hitObject != null)
                {
                    if (hitObject is Brother)
                    {
                        Explode();
                        // Next() below 0.5 picks Ow, otherwise Hey.
                        if (PixGame.Random.Next() < 0.5f)
                        {
                            (hitObject as Brother).SayText("Ow!", 1);
                        }
                        else
                        {
                            (hitObject as Brother).SayText("Hey!", 1);
                        }
                        (hitObject as Brother).StartWander();
                    }
                    else if (hitObject is Neighbor)
                    {
                        Explode();
                        (hitObject as Neighbor).Pelt();
                    }
                }
            }
        }

        public override void Bounce()
        {
            Explode();
        }

        public override void HitWall()
        {
            Explode();
        }

        private void Explode()
        {
            PixGame.Instance.PlaySound("Thump", Volume);
            // The particle template is shared, so each burst sets BaseY to the floor of the ball's
            // current room first.
            InGame.Instance.SnowballParticle.BaseY = Room.FloorMid;
            // Emits 9 particles with a sideways speed of 20% of the ball's DX; DX = 100 × scale
            // gives 20 × scale, with a fixed upward push.
            for (int i = 0; i < 9; i++)
            {
                AdventureGameState.Instance.PixelParticleSystem.Emit("Snowball", MidX, MidY, DX * 0.2f,
                    -PixGame.PixelScale * 30, 0.1f, new PixColor(233, 233, 233));
            }
            // The ball removes itself, so nothing should use Room after this call.
            Room.RemoveObject(this);
        }

        public override void Drop(RoomObject entity, bool useMomentum)
        {
            base.Drop(entity, useMomentum);
            // Launches at 100 scaled pixels sideways and 30 upward. Only the WalkLeft sequence
            // flips the direction to the left; any other sequence throws to the right.
            DX = PixGame.PixelScale * 100;
            DY = PixGame.PixelScale * -30;
            if (entity.Animation.CurrentSequence.Name == "WalkLeft")
                DX = -DX;
        }
    }
}
