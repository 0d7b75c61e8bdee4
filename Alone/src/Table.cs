/*
 * An open item container for a table that shows a placed item on top and prompts "Put <name> on
 * table".
 */
using PixelEngine;
using AdventureLib;

namespace Alone
{
    public class Table : ItemContainer
    {
        public Table()
            : base()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("Table"), 26 * PixGame.PixelScale, 7 * PixGame.PixelScale);
            Animation.AddSequence("Stand", new int[] { 0 }, 0f, false);
            Open = true;
            // Offsets are art pixels times PixelScale: 17 right and 1 down from the table's
            // position.
            ItemXOffset = 17 * PixGame.PixelScale;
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
