/*
 * An open item container for the kitty bed. While it holds the yarn, Update puts each awake kitten
 * standing within its horizontal span to sleep. After each kitten falls asleep it checks whether
 * every kitten is now sleeping. If so, and an achievement interface exists, it awards the
 * kittens-asleep achievement.
 */
using PixelEngine;
using AdventureLib;

namespace Alone
{
    public class KittyBed : ItemContainer
    {
        public KittyBed()
            : base()
        {
            PixImage img = PixGame.Instance.GetImage("KittyBed");
            // The frame size is the whole image, so the image is a single frame.
            Animation = new PixAnimation(img, img.Width, img.Height);
            Animation.AddSequence("Default", new int[] { 0 }, 0f, false);
            Open = true;

            ItemXOffset = 5 * PixGame.PixelScale;
            ItemYOffset = 3 * PixGame.PixelScale;
            // Placed items draw at depth 0.55; sleeping kittens are set 0.01 below this value.
            ItemDepth = 0.55f;

        }
        public override string GetItemInteractText(InventoryItem item)
        {
            return "Put " + item.Name + " in Kitty Bed";
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (Item is Yarn)
            {
                foreach (Kitten kitten in AloneGame.Instance.Kittens)
                {
                    if (!kitten.Sleeping)
                    {
                        // A kitten counts as inside when its left edge is more than 2 scaled
                        // pixels past the bed's left edge and its right edge is before the bed's
                        // right edge. For example, at scale 1, a bed at X 100 with width 30 takes
                        // a kitten at X 105 with width 10, since 105 > 102 and 115 < 130.
                        if (kitten.X > this.X + 2 * PixGame.PixelScale
                            && kitten.X + kitten.Width < this.X + Width)
                        {
                            kitten.Sleep();
                            kitten.Depth = this.ItemDepth - 0.01f;

                            if (AppStore.AchievementInterface != null)
                            {
                                // This is true only when the kitten just put to sleep was the last
                                // one awake.
                                bool sleeping = true;
                                foreach (Kitten k in AloneGame.Instance.Kittens)
                                {
                                    if (!k.Sleeping)
                                    {
                                        sleeping = false;
                                        break;
                                    }
                                }
                                if (sleeping)
                                {
                                    AppStore.AchievementInterface.AwardAchievement("KittensAsleep");
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
