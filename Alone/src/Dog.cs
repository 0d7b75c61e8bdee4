/*
 * Holds the dog, which barks at the player until it is given a steak. Only a Steak is accepted,
 * and it sets Eating, which Sprinkler checks before it can turn on.
 */
using AdventureLib;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace Alone
{
	public class Dog : ItemContainer
	{
		public bool Eating { get; set; }

		public Dog ()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("Dog"), 
			                             7 * PixGame.PixelScale, 9 * PixGame.PixelScale);
			Animation.AddSequence ("Drool", new int[]{ 0, 1, 1, 0, 1, 0, 0, 0, 1 },.6f, true);
			Open = true;
			Depth = .94f;
			ItemXOffset = -1 * PixGame.PixelScale;
			ItemYOffset = 9 * PixGame.PixelScale;
			ActionString = "Pet Dog";
		}
		
		public override void AddedToGame ()
		{
			base.AddedToGame ();
			Animation.PlaySequence("Drool");
		}
		
		public override void Interact (PixEntity entity)
		{
			base.Interact (entity);
			// Only the player gets a reply.
			if (entity is AlonePlayer)
			{
				if (Eating)
				{
					AloneGame.Instance.Player.SayText("He's busy eating.", 2);
				}
				else
				{
					PixGame.Instance.PlaySound("DogBark");
					AloneGame.Instance.Player.SayText("I don't think he likes me...", 2);
				}
			}
		}
		
		public override string GetItemInteractText (InventoryItem item)
		{
			// A null text while eating means no item action is offered for the dog.
			if (!Eating)
			{
				return "Give " + item.Name + " to Dog";
			}
			return null;
		}
		
		public override bool AddItem (InventoryItem item, bool force)
		{
			// Anything but a Steak is refused with a line, and the container stays empty.
			if (!(item is Steak))
			{
				AloneGame.Instance.Player.SayText("Why would I do that?!", 2);
				return false;
			}

			base.AddItem (item, force);
			// The steak sits at .93, just under the dog's depth of .94.
			item.Depth = .93f;
			item.CollisionEnabled = false;
			// Sprinkler.On reads this flag, so the sprinkler can only run once the dog is eating.
			Eating = true;
			return true;
		}
	}
}
