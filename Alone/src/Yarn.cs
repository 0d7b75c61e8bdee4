/*
 * Defines the yarn item and registers it at the front of the kitten's shared target list while it
 * is in the game.
 */
using AdventureLib;
using System.Collections.Generic;

namespace Alone
{
    public class Yarn : InventoryItem
    {
        public Yarn ()
            : base ("Yarn")
        {
            Name = "Ball of Yarn";
            Depth = 0.31f;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            Kitten.Targets.Insert(0, this);  // Most interesting object is a ball of yarn
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();

            // Removing the yarn drops it from the targets, so the kitten never keeps a yarn that
            // has left the game.
            Kitten.Targets.Remove(this);
        }
    }
}
