/*
 * An open item container for shelves that shows a placed item on a shelf and prompts "Put <name>
 * on Shelf".
 */
using PixelEngine;
using AdventureLib;

namespace Alone
{
    public class Shelves : ItemContainer
    {
        public Shelves()
            : base()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("Shelves"), 20 * PixGame.PixelScale, 18 * PixGame.PixelScale);
            Animation.AddSequence("Stand", new int[] { 0 }, 0f, false);
            Open = true;
            // Offsets are art pixels times PixelScale: 5 right and 12 down from the shelves'
            // position.
            ItemXOffset = 5 * PixGame.PixelScale;
            ItemYOffset = 12 * PixGame.PixelScale;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            return "Put " + item.Name + " on Shelf";
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            // The single-frame sequence is started once the shelves are in the game.
            Animation.PlaySequence("Stand");
        }
    }
}
