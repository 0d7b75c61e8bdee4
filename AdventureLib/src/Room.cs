/*
 * Represents one fixed-size section of the level: a rectangle at StartX/StartY sized by the static
 * RoomWidth and RoomHeight, with an optional backdrop, floor lines derived from its top edge, and
 * exit flags that decide whether moving objects are clamped at its move range. Objects added
 * through AddObject are linked to the room and handed to the game, and doors are also collected.
 * Start and Stop switch this room's volume, and the volumes of rooms registered through
 * PropagateSoundFrom, between active and silent; Start also plays a pending player line once.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using PixelEngine;

namespace AdventureLib
{
    public class Room : PixObject
    {
        /// <summary>
        /// Sizes are base pixels times PixelScale; with a scale of 4 a room is 512 by 192.
        /// </summary>
        public static int RoomWidth = 128 * PixGame.PixelScale;
        public static int RoomHeight = 48 * PixGame.PixelScale;

        /// <summary>
        /// Floor lines are measured up from the room's bottom edge; the front line is lowest and
        /// the back line highest.
        /// </summary>
        public static int FloorFrontOffset = PixGame.PixelScale*2;
        public static int FloorMidOffset = PixGame.PixelScale * 3;
        public static int FloorBackOffset = PixGame.PixelScale * 4;

        PixDrawable backdrop;

        float startX;
        public float StartX
        {
            get { return startX; }
            protected set { startX = value; }
        }

        float startY;
        public float StartY
        {
            get { return startY; }
            protected set { startY = value; }
        }

        /// <summary>
        /// Horizontal range that moving objects are clamped to on a side without an exit; the
        /// constructor sets it to the full room width and derived classes can narrow it.
        /// </summary>
        float startMoveX;
        public float StartMoveX
        {
            get { return startMoveX; }
            protected set { startMoveX = value; }
        }

        float endMoveX;
        public float EndMoveX
        {
            get { return endMoveX; }
            protected set { endMoveX = value; }
        }

        bool hasLeftExit;
        public virtual bool HasLeftExit
        {
            get { return hasLeftExit; }
            protected set { hasLeftExit = value; }
        }

        bool hasRightExit;
        public virtual bool HasRightExit
        {
            get { return hasRightExit; }
            protected set { hasRightExit = value; }
        }

        string playerSayText;
        public string PlayerSayText
        {
            get { return playerSayText; }
            set { playerSayText = value; }
        }

        List<Door> doors;
        public List<Door> Doors
        {
            get { return doors; }
            private set { this.doors = value; }
        }

        public float EndX
        {
            get { return StartX + RoomWidth; }
        }

        public float EndY
        {
            get { return StartY + RoomHeight; }
        }

        float floor;
        public float Floor
        {
            get { return floor; }
            protected set { this.floor = value; }
        }

        /// <summary>
        /// Example with scale 4 and Floor 0: RoomHeight is 192, so FloorFront is 184, FloorMid 180
        /// and FloorBack 176.
        /// </summary>
        public float FloorFront
        {
            get { return Floor + RoomHeight - FloorFrontOffset; }
        }

        public float FloorMid
        {
            get { return Floor + RoomHeight - FloorMidOffset; }
        }

        public float FloorBack
        {
            get { return Floor + RoomHeight - FloorBackOffset; }
        }

        float volume;
        public float Volume
        {
            get { return volume; }
            protected set { this.volume = value; }
        }
        

        /// <summary>
        /// Cleared by Stop, so it is true only until the room has been stopped once; derived
        /// classes can read it.
        /// </summary>
        protected bool firstStart = true;

        protected List<RoomSoundPropagation> soundPropagation = new List<RoomSoundPropagation>();

        
        

        public Room(float startX, float startY, string backdropName)
        {
            this.StartX = startX;
            this.StartY = startY;
            // Floor starts at the top edge; the floor line properties add RoomHeight to it.
            this.Floor = StartY;

            if (backdropName != null)
            {
                // The backdrop is placed at the room's corner and scaled by PixelScale to match
                // the room's size.
                this.backdrop = new PixDrawable()
                {
                    Image = PixGame.Instance.GetImage(backdropName),
                    X = this.StartX,
                    Y = this.StartY,
                    Scale = PixGame.PixelScale,
                    Depth = 0.98f
                };
                backdrop.SetScene(PixGame.Instance.Scene);
            }

            this.StartMoveX = this.StartX;
            this.EndMoveX = this.EndX;

            Volume = 0;
            Doors = new List<Door>();
        }

        public override void Draw()
        {
            // only draw if it's on the screen
            if (StartX > AdventureGame.Instance.CameraX + AdventureGame.Instance.ScreenWidth || EndX < AdventureGame.Instance.CameraX
                || StartY > AdventureGame.Instance.CameraY + AdventureGame.Instance.ScreenHeight || EndY < AdventureGame.Instance.CameraY)
                return;

            if (backdrop != null)
                backdrop.Draw();
        }

        /// <summary>
        /// The base answer depends only on the exit flag; the height parameter lets overrides
        /// answer per height, and MovingRoomObject passes its bounding box bottom.
        /// </summary>
        public virtual bool HasObjectLeft(float y)
        {
            return HasLeftExit;
        }

        public virtual bool HasObjectRight(float y)
        {
            return HasRightExit;
        }

        public Room GetRoomToLeft()
        {
            // Probes one pixel past the left edge and one below the top, so the point lands inside
            // the neighbouring room rather than on a shared boundary.
            return AdventureGame.Instance.GetContainingRoom(StartX - 1, StartY + 1);
        }

        public Room GetRoomToRight()
        {
            return AdventureGame.Instance.GetContainingRoom(EndX + 1, StartY + 1);
        }

        /// <summary>
        /// Besides linking and adding the object to the game, this overload records it in Doors
        /// when it is a Door.
        /// </summary>
        public void AddObject(RoomObject roomObject)
        {
            roomObject.Room = this;
            AddObject(roomObject, true);

            if (roomObject is Door)
            {
                Doors.Add(roomObject as Door);
            }
        }

        /// <summary>
        /// With addToScene false the object is only linked to this room; it is not added to the
        /// game or to Doors.
        /// </summary>
        public void AddObject(RoomObject roomObject, bool addToScene)
        {
            roomObject.Room = this;
            if (addToScene)
            {
                PixGame.Instance.AddObject(roomObject);
            }
        }

        /// <summary>
        /// Makes fromRoom's volume follow this room: Start sets it to amount and Stop sets it to 0.
        /// Registering the same room twice adds two entries, and the later one wins on Start.
        /// </summary>
        public void PropagateSoundFrom(Room fromRoom, float amount)
        {
            soundPropagation.Add(new RoomSoundPropagation() { FromRoom = fromRoom, Amount = amount });
        }

        public virtual void Update(float secondsElapsed)
        {
        }

        public virtual void Start()
        {
            Volume = 1;
            foreach(RoomSoundPropagation prop in soundPropagation)
            {
                prop.FromRoom.Volume = prop.Amount;
            }

            // The pending line is spoken only on a Start while the player is in this room, then
            // cleared so later starts stay silent.
            if (AdventureGame.Instance.Player.Room == this && playerSayText != null)
            {
                AdventureGame.Instance.Player.SayText(playerSayText, 4);
                playerSayText = null;
            }

        }

        /// <summary>
        /// Mutes this room and every propagated room, whatever another room may have set them to.
        /// </summary>
        public virtual void Stop()
        {
            Volume = 0;
            foreach (RoomSoundPropagation prop in soundPropagation)
            {
                prop.FromRoom.Volume = 0;
            }
            firstStart = false;
        }
    }
}
