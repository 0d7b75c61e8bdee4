/*
 * An open item container for a chair that shows a placed item on its seat and prompts "Put <name>
 * on chair".
 */
using PixelEngine;
using AdventureLib;

namespace Alone
{
    public class Chair : ItemContainer
    {
        public Chair()
            : base()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("Chair"), 8 * PixGame.PixelScale, 12 * PixGame.PixelScale);
            Animation.AddSequence("Stand", new int[] { 0 }, 0f, false);
            // Starts open and nothing here closes it.
            Open = true;
            // Offsets are art pixels times PixelScale: 1 pixel right and 7 down from the chair's
            // position.
            ItemXOffset = 1 * PixGame.PixelScale;
            ItemYOffset = 7 * PixGame.PixelScale;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            return "Put " + item.Name + " on chair";
        }


        public override void AddedToGame()
        {
            base.AddedToGame();
            Animation.PlaySequence("Stand");
        }
    }
}
