/*
 * Implements a ladder item that must first be extended in a room that allows it, and then moves
 * the player between its bottom and top. Extending in a Hallway also calls that room's
 * OpenTrapdoor. The extended flag drives the action text, the sprite and the climb direction, and
 * it resets to collapsed each time the ladder is added to the game.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
    public class Ladder : InventoryItem
    {
        float bottomOffset;
        float topOffset;
        bool extended = false;

        public override string ActionString
        {
            // The menu text follows the state: "Climb Ladder" once extended, "Extend Ladder" only
            // where CanExtend holds, and otherwise null.
            get { return extended ? "Climb Ladder" : CanExtend ? "Extend Ladder" : null; }
        }

        bool CanExtend
        {
            // Porch and Backyard always allow extension, while a Hallway leaves the decision to
            // CanExtendLadder.
            get { return !extended && (Room is Porch || Room is Backyard || (Room is Hallway && (Room as Hallway).CanExtendLadder(this))); }
        }

        public Ladder ()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("Ladder"), 7 * PixGame.PixelScale, 35 * PixGame.PixelScale);
            Animation.AddSequence("Collapsed", new int[] { 0 });
            Animation.AddSequence("Extended", new int[] {1});
            Name = "Ladder";
            // The ladder's full height is stored so that a climb down leaves the player's feet at
            // Y + Height.
            bottomOffset = Height;
            topOffset = PixGame.PixelScale * 8;
            Size = 2;
            IsInteractable = true;
            CollisionPriority -= .01f;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            Animation.PlaySequence("Collapsed");
            extended = false;
        }

        public override bool CanPickup()
        {
            // After a climb up, the player's Y is Y - playerHeight + topOffset, which is less than
            // Y whenever the player is taller than topOffset, so the ladder cannot be taken from
            // the top.
            return AloneGame.Instance.Player.Y > Y;
        }

        public override void Interact(PixEntity entity)
        {
            base.Interact(entity);
            if (extended)  // Climb Ladder
            {
                // A player whose Y is above the ladder's Y is at the top and is sent down;
                // otherwise the player is sent up to topOffset below the ladder's Y.
                if (AloneGame.Instance.Player.Y < Y)
                {
                    AloneGame.Instance.Player.Y = Y - AloneGame.Instance.Player.Height + bottomOffset;
                    Depth = .4f;
                }
                else
                {
                    AloneGame.Instance.Player.Y = Y - AloneGame.Instance.Player.Height + topOffset;
                    Depth = .1f;
                }

                PixGame.Instance.PlaySound("Ladder");
            }
            else if (CanExtend)
            {
                if (Room is Hallway)  // If it's the upstairs hallway
                {
                    (Room as Hallway).OpenTrapdoor();
                }
                PixGame.Instance.PlaySound("LadderExtend");
                Animation.PlaySequence("Extended");
                extended = true;
            }
        }
    }
}
