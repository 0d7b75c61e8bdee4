/*
 * Runs the adventure layer over the pixel engine: it keeps the named rooms, tracks which one is
 * current, and steers the camera toward a focus entity. Rooms are registered with AddRoom, which
 * also adds them to the engine. SetRoom stops the old room before starting the new one.
 * UpdateCamera finds the focus entity's room from its position, keeps the view near that room's
 * edges, and either snaps to the target or eases toward it. Doors set MoveCameraInstantly so the
 * next camera update jumps instead of gliding.
 */
using System;
using System.Collections.Generic;
using PixelEngine;

namespace AdventureLib
{
    public class AdventureGame : PixGame
    {
        public AdventurePlayer Player { get; protected set; }

        public bool MoveCameraInstantly { get; set; }

        public RoomObject CameraFocusEntity { get; set; }

        public PixelParticleSystem PixelParticleSystem { get; private set; }

        /// <summary>
        /// Gives the base singleton typed as AdventureGame; it is null when the running game is
        /// some other PixGame type.
        /// </summary>
        public static new AdventureGame Instance
        {
            get
            {
                return PixGame.Instance as AdventureGame;
            }
        }

        public Room CurrentRoom
        {
            get
            {
                return currentRoom;
            }
        }
        public IEnumerable<Room> AllRooms { get { return rooms.Values; } }

        public AdventureGame(int screenWidth, int screenHeight) : base(screenWidth, screenHeight)
        {

        }

        public override void LoadContent()
        {
            base.LoadContent();
            // The particle system needs PixelScale, so it is built here after base.LoadContent
            // rather than in the constructor.
            PixelParticleSystem = new PixelParticleSystem(PixelScale, 1 << 8);

        }

        public float TopLetterbox = 0;
        public float BottomLetterbox = 0;

        /// <summary>
        /// A repeated name replaces the dictionary entry, but the earlier room has already been
        /// added to the engine and is not removed.
        /// </summary>
        protected void AddRoom(string name, Room room)
        {
            rooms[name] = room;
            PixGame.Instance.AddObject(room);
        }

        /// <summary>
        /// An unknown name throws KeyNotFoundException from the dictionary; there is no null
        /// result.
        /// </summary>
        public Room GetRoom(string name)
        {
            return rooms[name];
        }

        /// <summary>
        /// Tests the entity's horizontal middle at its top Y, so the room is chosen by where the
        /// centre of the entity stands.
        /// </summary>
        public Room GetContainingRoom(PixEntity entity)
        {
            return GetContainingRoom(entity.X + entity.Width / 2, entity.Y);
        }
        /// <summary>
        /// Bounds are half-open: x equal to StartX is inside and x equal to EndX is not. If rooms
        /// overlap, the first match in dictionary order wins. Returns null when no room contains
        /// the point.
        /// </summary>
        public Room GetContainingRoom(float x, float y)
        {
            foreach (Room r in AllRooms)
            {
                if(x >= r.StartX && x < r.EndX && y >= r.StartY && y < r.EndY)
                {
                    return r;
                }
            }

            return null;
        }

        public void SetRoom(string roomName)
        {
            SetRoom(GetRoom(roomName));
        }

        /// <summary>
        /// A null room is ignored, so the current room stays running.
        /// </summary>
        public void SetRoom(Room room)
        {
            if (room != null)
            {
                if (currentRoom != null)
                {
                    currentRoom.Stop();
                }
                currentRoom = room;

                currentRoom.Start();
            }
        }

        public void UpdateCamera()
        {
            if (MoveCameraInstantly && CameraFocusEntity != null)
            {
                // Before a jump the room is recomputed from position, because the entity may have
                // just been moved into another room.
                CameraFocusEntity.Room = GetContainingRoom(CameraFocusEntity);
            }

            if (CameraFocusEntity != null && CameraFocusEntity.Room != null)
            {
                // set CameraFocusEntity in center of screen
                float x = (CameraFocusEntity.X - ScreenWidth / 2);
                // Places the focus entity's feet BottomLetterbox plus Room.FloorMidOffset above
                // the bottom of the screen.
                float y = CameraFocusEntity.Y - (ScreenHeight - CameraFocusEntity.Height - BottomLetterbox - Room.FloorMidOffset);

                // A room narrower than 80% of the screen is centred. Otherwise the view may run
                // past either room edge by up to 10% of the screen width. Example: screen 320,
                // room from 0 to 400, entity at X 100 gives x = -60, which is clamped to -32.
                if (Room.RoomWidth < PixGame.Instance.ScreenWidth * 0.8f)
                {
                    x = CameraFocusEntity.Room.StartX + (Room.RoomWidth / 2) - (PixGame.Instance.ScreenWidth / 2);
                }
                else
                {
                    // make sure the camera doesn't go past the current level boundaries
                    float additionalWidth = PixGame.Instance.ScreenWidth * 0.1f;
                    if (x + ScreenWidth > CameraFocusEntity.Room.EndX + additionalWidth)
                    {
                        x = CameraFocusEntity.Room.EndX + additionalWidth - ScreenWidth;
                    }
                    else if (x < CameraFocusEntity.Room.StartX - additionalWidth)
                    {
                        x = CameraFocusEntity.Room.StartX - additionalWidth;
                    }
                }


                if (MoveCameraInstantly)
                {
                    // The flag lasts for one camera update only.
                    MoveCameraInstantly = false;

                    CameraX = x;
                    CameraY = y;

                }
                else
                {
                    // end conditions
                    if (Math.Abs(CameraX - x) < 1)
                    {
                        CameraX = x;
                    }
                    else
                        // over the next few frames, move the camera to the desired position
                        CameraX = PixUtil.Lerp(CameraX, x, CAMERA_MOVEMENT_SPEED);

                    // Vertical easing runs at twice the horizontal rate. Both axes snap once they
                    // are less than one unit from the target, so the lerp does not creep forever.
                    if (Math.Abs(CameraY - y) < 1)
                    {
                        CameraY = y;
                    }
                    else
                    {
                        CameraY = PixUtil.Lerp(CameraY, y, CAMERA_MOVEMENT_SPEED * 2f);
                    }

                }
            }

        }

        /// <summary>
        /// The fraction of the remaining distance covered per update: 0.05 horizontally and 0.1
        /// vertically.
        /// </summary>
        private const float CAMERA_MOVEMENT_SPEED = 0.05f;

        private Dictionary<string, Room> rooms = new Dictionary<string, Room>();

        private Room currentRoom;

    }
}
