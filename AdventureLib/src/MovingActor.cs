/*
 * Moves an actor horizontally each frame under drag. The push comes from player input when the
 * actor is the camera focus, else from a one-frame ForceMove, else from walking toward a GoToX
 * target. The actor is then clamped to the room's movement bounds unless an exit lies that way.
 * Room is updated from position only when no clamp happened.
 */
using System;
using PixelEngine;

namespace AdventureLib
{
    public class MovingActor : Speaker
    {
        protected float RunSpeed;
        /// <summary>
        /// drag constant
        /// </summary>
        protected float Drag;

        public float ForceMove { get; set; }
        public bool ObeyObjectBounds { get; set; }

        private float desiredX;
        private float fromX;
        

        public MovingActor()
        {
            RunSpeed = 9 * PixGame.PixelScale;
            Drag = 0.8f;
        }

        public void GoToX(float x)
        {
            // A target of exactly 0 is the same as no target, so GoToX(0) starts no walk. The
            // starting middle, fromX, fixes the direction of travel.
            desiredX = x;
            fromX = MidX;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            desiredX = 0f;
            ForceMove = 0f;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            Room prevRoom = AdventureGame.Instance.GetContainingRoom(this);

            // apply drag
            DX *= Drag;
            // Speeds below 6 × PixelScale drop straight to zero, so drag ends in a full stop
            // instead of a long slow creep.
            if (DX == 0 || Math.Abs(DX) < PixGame.PixelScale * 6)
            {
                DX = 0f;
            }

            float xForce = 0f;

            if (AdventureGame.Instance.CameraFocusEntity == this)
            {
                // horizontal movement
                xForce = PixGameBase.InputManager.GetAxis("MoveLeftRight");
            }
            // Player input cancels any pending ForceMove or walk target. ForceMove is used for one
            // frame and then cleared.
            if (xForce != 0f)
            {
                desiredX = 0f;
                ForceMove = 0f;
            }
            else if (ForceMove != 0f)
            {
                xForce = ForceMove;
                ForceMove = 0f;
                desiredX = 0f;
            }
            else if (desiredX != 0f)
            {
                if (desiredX > fromX)
                {
                    // Arrival counts within 4 × PixelScale of the target, and the direction is
                    // judged from fromX, so the actor never turns back after overshooting.
                    if (MidX >= desiredX - PixGame.PixelScale * 4)
                    {
                        desiredX = 0f;
                    }
                    else
                    {
                        xForce = 1f;
                    }
                }
                else
                {
                    if (MidX <= desiredX + PixGame.PixelScale * 4)
                    {
                        desiredX = 0f;
                    }
                    else
                    {
                        xForce = -1f;
                    }
                }
            }

            float movement = xForce * RunSpeed;
            // Drag is applied before the push, so steady walking settles where v = 0.8v +
            // RunSpeed, giving 5 × RunSpeed (45 × PixelScale).
            DX += movement;

            // horizontal collision check
            if (DX != 0)
            {
                if (!HasLeftExit() && X < Room.StartMoveX)
                {
                    X = Room.StartMoveX;
                    Stop();
                    prevRoom = null;
                }
                if (!HasRightExit() && X + Width > Room.EndMoveX)
                {
                    X = Room.EndMoveX - Width;
                    Stop();
                    prevRoom = null;
                }
            }

            if (prevRoom != null)
                Room = prevRoom;
        }

        private bool HasLeftExit()
        {            
            // ObeyObjectBounds chooses between objects beyond the edge at the actor's bottom and
            // the room's own exit flags.
            if (ObeyObjectBounds)
            {
                return Room.HasObjectLeft(BoundingBox.Bottom);
            }
            else
            {
                return Room.HasLeftExit;
            }
        }
        private bool HasRightExit()
        {
            if (ObeyObjectBounds)
            {
                return Room.HasObjectRight(BoundingBox.Bottom);
            }
            else
            {
                return Room.HasRightExit;
            }
        }

        public virtual void Stop()
        {
            DX = 0f;
            desiredX = 0f;
        }
    }
}
