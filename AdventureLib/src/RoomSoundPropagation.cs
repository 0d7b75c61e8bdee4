/*
 * Holds one sound link used by Room: the room whose Volume is set, and the value it gets when the
 * owning room starts; Stop resets it to zero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using PixelEngine;

namespace AdventureLib
{
    public class RoomSoundPropagation
    {
        Room fromRoom;
        public Room FromRoom
        {
            get { return fromRoom; }
            set { this.fromRoom = value; }
        }

        float amount;
        public float Amount
        {
            get { return amount; }
            set { this.amount = value; }
        }
    }
}
