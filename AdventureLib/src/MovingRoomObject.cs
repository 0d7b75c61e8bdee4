/*
 * Each update re-resolves the containing room, runs base movement, then clamps X to the room's
 * move range on any side lacking an exit, zeroing DX there.
 */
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
    public class MovingRoomObject : RoomObject
    {
        public override void Update(float secondsElapsed)
        {
            Room = AdventureGame.Instance.GetContainingRoom(this);

            base.Update(secondsElapsed);

            // Example: StartMoveX 100, X 96 and no left exit give X 100 and DX 0.
            if (!Room.HasObjectLeft(BoundingBox.Bottom) && X < Room.StartMoveX)
            {
                X = Room.StartMoveX;
                DX = 0;
            }

            if (!Room.HasObjectRight(BoundingBox.Bottom) && X + Width > Room.EndMoveX)
            {
                X = Room.EndMoveX - Width;
                DX = 0;
            }
        }
    }
}
