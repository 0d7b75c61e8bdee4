/*
 * Runs the girl the player controls: her walk animation, what she overlaps each frame, the two
 * action labels sent to the game, and the Interact and Item buttons. Update either runs remote-car
 * mode and returns early, or walks the player and refreshes the three colliding fields. It then
 * blocks closed side doors and the furnace and calls UpdateContext before reading input.
 * UpdateContext turns those fields, Item and frameDelay into an entity action and an item action
 * for AloneGame.SetActionContext. Picking up moves an item out of the scene into Item, and
 * DropItem throws it back into the current room.
 */
using System;
using PixelEngine;
using AdventureLib;
using Microsoft.Xna.Framework;

namespace Alone
{
	public class AlonePlayer : AdventurePlayer
	{
		/// <summary>
		/// Targets found by the last walking Update: the entity Interact acts on, the entity that
		/// can take the held item, and the item standing under the player. UpdateContext reads all
		/// three.
		/// </summary>
		InteractableEntity collidingEntity;
		ItemInteractableEntity collidingItemInteractableEntity;
		InventoryItem collidingItem;

		public bool ControllingCar { get; set; }
		/// <summary>
		/// Lets the actions stay visible for one UpdateContext call after the player starts
		/// walking.
		/// </summary>
		int frameDelay = 0;
		
		public AlonePlayer ()
		{
			// Each frame is 7 by 12 art pixels, scaled. Step is handed to every sequence as its
			// callback.
			Animation = new PixAnimation(PixGame.Instance.GetImage("Girl"),
			                             7 * PixGame.PixelScale, 12 * PixGame.PixelScale);
			Animation.AddSequence ("WalkLeft", new int[]{ 0, 1}, 0f, true, Step);
			Animation.AddSequence ("WalkRight", new int[]{ 2, 3}, 0f, true, Step);
			Animation.AddSequence ("ControlCar", new int[]{4}, 0f, false, Step);
			TextBubble.TextColor = PixColor.Yellow;
			RunSpeed = 9 * PixGame.PixelScale;
			Depth = .2f;
			SetCollisionGroup("Player");
		}

		public override void AddedToGame ()
		{
			base.AddedToGame ();
			// Inserting at Count - 1 puts the player just before the last target, so that entry
			// stays last. Targets must already hold at least one entry.
			Kitten.Targets.Insert(Kitten.Targets.Count - 1, this);
		}

		public override void RemovedFromGame ()
		{
			base.RemovedFromGame ();
			// Clearing every field first means UpdateContext ends with both actions null and sends
			// (null, null), so no labels are left on screen.
			collidingEntity = null;
			collidingItemInteractableEntity = null;
			collidingItem = null;
			Item = null;
			UpdateContext();
			Kitten.Targets.Remove(this);
		}

		void Step ()
		{
			// play a step sound!
			PixGame.Instance.PlaySound("Step");
		}

		public void UpdateContext()
		{
			// figure out what action should be set
			string entityAction = null;
			string itemAction = null;
			// Trace: standing still sets frameDelay to 1. The first call with DX != 0 drops it to
			// 0 but still computes actions. Later moving calls skip this block, so only "Drop" can
			// show.
			if (DX == 0 || frameDelay > 0)
			{
				if (frameDelay > 0 && DX != 0)
				{
					frameDelay--;
				}
				else
					frameDelay = 1;

				if (collidingEntity != null)
				{
					entityAction = collidingEntity.ActionString;
				}

				// Using the held item on an entity takes priority over offering to take the item
				// underfoot.
				if (Item != null && collidingItemInteractableEntity != null && collidingItemInteractableEntity.CanItemInteract(Item))
				{
					if (collidingItemInteractableEntity.CanItemInteract(Item))
					{
						itemAction = collidingItemInteractableEntity.GetItemInteractText(Item);
					}
				}
				else if (collidingItem != null && collidingItem.CanPickup()
				         && (collidingItem.Container == null || collidingItem.Container.Open))
				{
					itemAction = "Take " + collidingItem.Name;
				}
			}

			// With nothing else for the item button, holding something always offers to drop it.
			if (itemAction == null && Item != null)
			{
				itemAction = "Drop " + Item.Name;
			}

			(PixGame.Instance as AloneGame).SetActionContext(entityAction, itemAction);
		}

		public
		override void Update (float secondsElapsed)
		{
			// Car mode: the player stands still and the buttons act on the car that is the camera
			// focus.
			if (ControllingCar)
			{
				if (PixGameBase.InputManager.WasClicked("Interact"))
				{
					// exit the RC CAR!

					var car = (PixGame.Instance as AloneGame).CameraFocusEntity as RCCar;
					// Leaving the car swaps the driven entity for its item form at the same spot.
					PixGame.Instance.RemoveObject (car);
					car.CarAsItem.X = car.X;
					car.CarAsItem.Y = car.Y;
					PixGame.Instance.AddObject (car.CarAsItem);
				}
				else
				{
					// The car offers to be picked up only when it drives back into the player.
					var car = Scene.CheckCollision(this, "RCCar") as RCCar;
					if (car != null)
					{
						(PixGame.Instance as AloneGame).SetActionContext("Stop Driving", "Pick Up Car");
						if (PixGameBase.InputManager.WasClicked("Item"))
						{
							(PixGame.Instance as AloneGame).Player.Item = car.CarAsItem;
							PixGame.Instance.RemoveObject(car);
						}
					}
					else
					{
						(PixGame.Instance as AloneGame).SetActionContext("Stop Driving", null);
					}
				}
				// Skips walking, collision and button handling while driving.
				return;
			}

			var oldDx = DX;
			base.Update (secondsElapsed);
			
			// Sequences start only when direction changes, so a running walk cycle is not
			// restarted each frame.
			if (DX > 0 && oldDx <= 0)
			{
				Animation.PlaySequence("WalkRight");
			}
			if (DX < 0 && oldDx >= 0)
			{
				Animation.PlaySequence("WalkLeft");
			}
			if (DX == 0 && oldDx != 0)
			{
				// Walked to a stop.  Update available actions.
				UpdateContext();
			}

			// Faster walking animates faster. For example, DX = 36 gives speed 0.72, and standing
			// still gives 0.
			Animation.CurrentSequence.AnimationSpeed = Math.Abs(DX) * .02f;
			
			// see what is in the immediate area around the player (for interactions)
			var collidingItem = Scene.CheckCollision(this, "InventoryItem") as InventoryItem;
			var collidingEntity = Scene.CheckCollision(this, "Interactable") as InteractableEntity;
			InteractableEntity newEntity = null;
			// An interactable item underfoot takes precedence over a plain interactable entity as
			// the Interact target.
			if (collidingItem != null && collidingItem.IsInteractable)
			{
				newEntity = collidingItem;
			}
			if (newEntity == null)
			{
				newEntity = collidingEntity;
			}

			ItemInteractableEntity newItemInteractableEntity = null;
			if (collidingEntity != null && collidingEntity is ItemInteractableEntity)
			{
				newItemInteractableEntity = collidingEntity as ItemInteractableEntity;
			}

			if (this.collidingEntity != newEntity)
			{
				this.collidingEntity = newEntity;
			}

			if (this.collidingItem != collidingItem)
			{
				this.collidingItem = collidingItem;
			}
			
			if (this.collidingItemInteractableEntity != newItemInteractableEntity)
			{
				this.collidingItemInteractableEntity = newItemInteractableEntity;
			}

			// if this is a door, and it's closed, don't go through it.
			if (collidingEntity is SideDoor && !(collidingEntity as SideDoor).Open)
			{
				// Whichever side the player stands on, movement toward the door's centre is
				// stopped. Movement away is allowed.
				if (X < collidingEntity.X + collidingEntity.Width / 2 && DX > 0)
				{
					Stop ();
				}
				if (X > collidingEntity.X + collidingEntity.Width / 2 && DX < 0)
				{
					Stop ();
				}
			}

			// if this is the furnace, don't stop walking to the left
			if (collidingEntity is Furnace)
			{
				// Ick! Too dirty for me!
				SayText("I could squeeze back there,\nbut Ick! Too dirty for me!", 1);
				if (DX < 0)
				{
					Stop ();
				}
			}

			UpdateContext();

			if (PixGameBase.InputManager.WasClicked ("Interact"))
			{
				// interact with the entity we're colliding with
				if (this.collidingEntity!=null)
				{
					this.collidingEntity.Interact(this);
					UpdateContext ();
				}

				// arms pose
				SwitchPose ();
			}

			if (PixGameBase.InputManager.WasClicked ("Item"))
			{
				// arms pose
				SwitchPose ();

				// pick up an item!
				if (Item != null)
				{
					// check to see if we're colliding with an ItemInteractableEntity...
					var newItemInteractableEntity2 = collidingEntity as ItemInteractableEntity;
					// Item is non-null inside this branch, so this test depends on whether the
					// entity accepts the item.
					bool collidingWithInteractableEntity = newItemInteractableEntity2 != null && Item != null && newItemInteractableEntity2.CanItemInteract(Item);
					if (collidingWithInteractableEntity)
					{
						newItemInteractableEntity2.ItemInteract(Item);
						UpdateContext ();
					}
					else if (collidingItem != null && collidingItem.CanPickup())
					{
						SayText("My hands are full!", 2);
					}
					else if (Item != null)
					{
						// drop whatever is in our hand
						DropItem ();
					}
				}
				else
				{
					if (collidingItem != null && collidingItem.CanPickup ())
					{
						if (collidingItem.Container != null)
						{
							// we want an item that's inside a container
							// if that's possible
							if (collidingItem.Container.RemoveItem(false))
							{
								Item = collidingItem;
							}
						}
						else
						{
							Item = collidingItem;
						}

						// Item stays null if the container refused, so nothing leaves the scene
						// and no sound plays.
						if (Item != null)
						{
							PixGame.Instance.RemoveObject (Item);

							// play a sound when he picks it up
							PixGame.Instance.PlaySound(Item.Sound);
						}
					}
				}
			}
		}

		void SwitchPose ()
		{
			if (!ControllingCar)
			{
				// Flips between frames 0 and 1 of the two-frame walk sequences. In car mode the
				// pose is left alone.
				Animation.SetFrame(1 - Animation.CurrentFrame);
			}
		}

		public void DropItem ()
		{
			if (Item != null)
			{
				// play a sound when he drops it
				PixGame.Instance.PlaySound(Item.Sound);

				Item.X = X + PixGame.PixelScale * 3;
				Item.Y = Y + PixGame.PixelScale * 3;
				// The throw starts 3 pixels right of and below the player, moving 15 pixels per
				// second sideways and 30 upward.
				Item.DX = PixGame.PixelScale * 15;

				// In the laundry room the throw always goes right and ignores the player's own
				// speed.
				if (!(Room is LaundryRoom))
				{
					if (Animation.CurrentSequence.Name == "WalkLeft") Item.DX = -Item.DX;
					Item.DX += DX;
				}

				Item.DY = PixGame.PixelScale * -30;
				Item.Gravity = Item.BaseGravity;
				// The item lands level with the player's feet.
				Item.FloorLevel = Y + Height;
				Item.Room = AloneGame.Instance.CurrentRoom;
				PixGame.Instance.AddObject (Item);
				Item = null;
			}
		}
	}
}
