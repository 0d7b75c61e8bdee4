/*
 * Extends the moving actor with one inventory slot: Item holds the carried item, starts as null
 * and can be replaced freely.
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
    public class AdventurePlayer : MovingActor
    {
        InventoryItem item;
        public InventoryItem Item
        {
            get { return item; }
            set { this.item = value; }
        }
    }
}
