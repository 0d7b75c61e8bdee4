/*
 * Gives an entity a timed speech bubble. SayText sets the text and starts a countdown. Update
 * keeps the bubble above the entity's head and ends the speech after the given seconds, running an
 * optional callback once. Draw renders the bubble after the entity itself.
 */
using System;
using PixelEngine;

namespace AdventureLib
{
    public class Speaker : ItemInteractableEntity
    {
        public bool Speaking { get; private set; }
        public TextBubble TextBubble { get; private set; }

        public float SpeechXOffset { get; set; }
        public float SpeechYOffset { get; set; }

        public Speaker()
        {
            TextBubble = new TextBubble();
            TextBubble.TextColor = PixColor.White;
            Speaking = false;
        }

        public void SayText(string text, float seconds)
        {
            SayText(text, seconds, null);
        }

        public void SayText(string text, float seconds, Action endAction)
        {
            // A new line replaces any pending callback, so the earlier line's callback never runs.
            this.endAction = endAction;
            TextBubble.SetText(text);
            Speaking = true;
            textSeconds = seconds;
            textSecondsSoFar = 0f;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            TextBubble.XCenter = MidX + SpeechXOffset;
            // The bubble's bottom sits one PixelScale above the entity's top, shifted by the
            // speech offsets.
            TextBubble.YBottom = Y - PixGame.PixelScale + SpeechYOffset;

            if (Speaking)
            {
                textSecondsSoFar += secondsElapsed;
                // The line ends on the first update after the elapsed time exceeds the limit. With
                // 2 seconds at 0.5-second steps, it ends on the fifth update (2.5 seconds).
                if (textSecondsSoFar > textSeconds)
                {
                    Speaking = false;
                    if (endAction != null)
                        endAction();
                }
            }
        }

        public override void Draw()
        {
            base.Draw();

            if (Speaking)
            {
                TextBubble.Draw();
            }
        }

        private float textSeconds;
        private float textSecondsSoFar;
        Action endAction;
    }
}
