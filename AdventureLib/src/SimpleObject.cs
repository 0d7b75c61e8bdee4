/*
 * A room object whose look comes from a single named image, set up entirely by
 * InitializeFromSimpleImage in the constructor.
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
    public class SimpleObject : RoomObject
    {
        public SimpleObject(string textureName)
        {
            InitializeFromSimpleImage(textureName);
        }
    }
}
