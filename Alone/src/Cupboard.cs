/*
 * An open item container for a cupboard that shows a placed item inside and prompts "Put <name> in
 * cupboard".
 */
using PixelEngine;
using AdventureLib;

namespace Alone
{
    public class Cupboard : ItemContainer
    {
        public Cupboard()
            : base()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("Cupboard"), 13 * PixGame.PixelScale, 18 * PixGame.PixelScale);
            Animation.AddSequence("Stand", new int[] { 0 }, 0f, false);
            Open = true;
            // Offsets are art pixels times PixelScale: 2 pixels right and 12 down from the
            // cupboard's position.
            ItemXOffset = 2 * PixGame.PixelScale;
            ItemYOffset = 12 * PixGame.PixelScale;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            return "Put " + item.Name + " in cupboard";
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            // The single-frame sequence is started once the cupboard is in the game.
            Animation.PlaySequence("Stand");
        }
    }
}
