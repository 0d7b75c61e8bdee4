/*
 * Base for objects the player can act on. It supplies the action label and, by default, has the
 * player speak the object's look-at text.
 */
using PixelEngine;

namespace AdventureLib
{
    public class InteractableEntity : RoomObject
    {

        public virtual string ActionString
        {
            get
            {
                // Fallback order: an explicitly set string, then "Look at <Name>" when look-at
                // text exists, otherwise null.
                if (!string.IsNullOrEmpty(actionString))
                {
                    return actionString;
                }
                if (!string.IsNullOrEmpty(LookAtString))
                {
                    return "Look at " + Name;
                }
                return null;
            }
            set
            {
                actionString = value;
            }
        }
        public virtual string LookAtString { get; set; }

        public InteractableEntity()
        {
            SetCollisionGroup("Interactable");
        }

        // called when player does action on this entity
        public virtual void Interact(PixEntity entity)
        {
            // Only the player triggers the look-at line, which the player speaks for two seconds.
            // Other entities cause nothing here.
            if (entity is AdventurePlayer)
            {
                if (!string.IsNullOrEmpty(LookAtString))
                {
                    AdventureGame.Instance.Player.SayText(LookAtString, 2f);
                }
            }
        }

        private string actionString;
    }
}
