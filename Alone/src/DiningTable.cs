/*
 * An open item container for the dining table that shows a placed item on top and prompts "Put
 * <name> on table".
 */
using PixelEngine;
using AdventureLib;

namespace Alone
{
    public class DiningTable : ItemContainer
    {
        public DiningTable()
            : base()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("DiningTable"), 36 * PixGame.PixelScale, 8 * PixGame.PixelScale);
            Animation.AddSequence("Stand", new int[] { 0 }, 0f, false);
            Open = true;
            // Offsets are art pixels times PixelScale: 25 right and 1 down, near the right end of
            // the 36-pixel-wide table.
            ItemXOffset = 25 * PixGame.PixelScale;
            ItemYOffset = PixGame.PixelScale;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            return "Put " + item.Name + " on table";
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            // The single-frame sequence is started once the table is in the game.
            Animation.PlaySequence("Stand");
        }
    }
}
