/*
 * Builds an interactable furnace from a single image, with a fixed draw depth and collision
 * priority.
 */
using PixelEngine;
using AdventureLib;

namespace Alone
{
    public class Furnace : InteractableEntity
    {
        public Furnace()
            : base()
        {
            InitializeFromSimpleImage("Furnace");
            Depth = 0.15f;
            CollisionPriority = 0.75f;
        }
    }
}
