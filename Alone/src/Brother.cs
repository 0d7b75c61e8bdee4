/*
 * A child character who wanders, picks up and drops loose items, follows or searches for a target
 * across rooms, and can be put to bed. Update refreshes his room, handles item pickup and the
 * boredom drop, checks for the bed, then dispatches on the behavior to Wander, FollowAndTalk or
 * FindObject, and finally turns the Acceleration those set into movement and walk animation. The
 * timer pair secondsSinceAction and secondsToAction is shared by wandering, Stop, the pyjama
 * countdown and the search. Going to bed needs ItemInteract to succeed while he reads, after which
 * the Read case sends him to the bed through StartFindObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using PixelEngine;
using AdventureLib;

namespace Alone
{
	public class Brother : MovingActor
	{
		
		/// <summary>
		/// Refreshed every Update from the scene's Interactable collision and reused by Wander and
		/// FindObject in the same frame.
		/// </summary>
		InteractableEntity collidingEntity;
		
		/// <summary>
		/// What FollowAndTalk follows and FindObject searches for: the player after Activate, the
		/// bed once pyjamas are on.
		/// </summary>
		RoomObject targetObject;
		float RunSpeed = 10 * PixGame.PixelScale;
		/// <summary>
		/// Added to DX every frame while he is not reading, so behaviors steer by setting this
		/// rather than DX.
		/// </summary>
		float Acceleration = 0;
		
		/// <summary>
		/// The held item is taken out of the scene while carried; lastHeldItem makes him wait
		/// longer before taking the same one back.
		/// </summary>
		InventoryItem item;
		InventoryItem lastHeldItem;
		
		/// <summary>
		/// An action fires once secondsSinceAction exceeds secondsToAction.
		/// </summary>
		float secondsSinceAction = 0;
		float secondsToAction = 0.0f;
		/// <summary>
		/// Time since his last wandering interaction with an entity; it limits how often he pokes
		/// at things.
		/// </summary>
		float interactSeconds = 0;
		
		RandomBucket<string> sayTextBucket = new RandomBucket<string>();
		RandomBucket<string> sayComicTextBucket = new RandomBucket<string>();
		RandomBucket<string> sayCarTextBucket = new RandomBucket<string>();
		
		#region Interact
		
		/// <summary>
		/// Time since the last pickup or drop; both the pickup and the boredom drop wait on it.
		/// </summary>
		float itemInteractSeconds = 0;
		bool readyForBed = false;
		bool inBed;
		public bool InBed { get { return inBed; } private set { inBed = value; } }
		
		EBrotherBehavior behavior;
		public EBrotherBehavior Behavior { get { return behavior; } private set { behavior = value; } }
		
		#endregion
		#region SearchForItem
		
		/// <summary>
		/// Used as a set of rooms entered or chosen during the current search, so FindExit never
		/// picks them again.
		/// </summary>
		Dictionary<Room, bool> visitedRooms = new Dictionary<Room, bool>();
		
		/// <summary>
		/// Where the target was last seen on his own floor, used once it leaves that floor.
		/// </summary>
		float lastTargetX;
		Room lastTargetRoom;
		
		/// <summary>
		/// When set, the next FindObject call asks FindExit for a new desiredPosition.
		/// </summary>
		bool needExit = false;
		
		/// <summary>
		/// Positions leading back the way he came; FindExit pops one when every exit from the
		/// current room leads to a visited room, which makes the search depth-first.
		/// </summary>
		Stack<float> backStack = new Stack<float>();
		bool backtracking = false;
		float desiredPosition;
		
		#endregion
		
		/// <summary>
		/// The sheet is cut into 6 by 9 pixel-scale frames, both walk sequences carry Step, all
		/// chatter lines are equally weighted, and he starts in StayPut, which moves at random but
		/// never seeks, talks or interacts.
		/// </summary>
		public Brother()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("Brother"), 6 * PixGame.PixelScale, 9 * PixGame.PixelScale);
			
			Animation.AddSequence("Stand", new int[] {0});
            Animation.AddSequence("WalkLeft", new int[] {0, 1}, 0, true, Step);
            Animation.AddSequence("WalkRight", new int[] {2, 3}, 0, true, Step);
            Animation.AddSequence("Read", new int[] {5, 5, 4, 5, 5, 5, 4}, 0.75f, true);
            
            Animation.CurrentSequence.AnimationSpeed = Math.Abs(DX) * 0.02f;
            
            this.Depth = 0.19f;
            
            sayTextBucket.Add("Hi Sis!", 1);
            sayTextBucket.Add("What are you doing?", 1);
            sayTextBucket.Add("Wanna play?", 1);
            sayTextBucket.Add("Running is fun!", 1);
            sayTextBucket.Add("Let's race!", 1);
            sayTextBucket.Add("I'm the fastest!", 1);
            sayTextBucket.Add("Whatcha doing with\n", 1);
            
            sayComicTextBucket.Add("Can I have that Comic?", 1);
            sayComicTextBucket.Add("I want to read that Comic!", 1);
            sayComicTextBucket.Add("That Comic is my favorite.", 1);
            
            sayCarTextBucket.Add("Vroom!", 1);
            sayCarTextBucket.Add("Zoom Zoom!", 1);
            
            behavior = EBrotherBehavior.StayPut;
            
            this.ActionString = "Tickle Brother";
            
            this.CollisionPriority = 0.5f;
		}
		
		public override void AddedToGame ()
		{
			base.AddedToGame ();
			
			// Inserted just before the list's last entry, so that entry stays last.
			Kitten.Targets.Insert(Kitten.Targets.Count - 1, this);
		}
		
		public override void RemovedFromGame ()
		{
			base.RemovedFromGame ();
			
			Kitten.Targets.Remove(this);
		}
		
		public override bool CanItemInteract (InventoryItem item)
		{
			return item is Pyjamas;
		}
		
		public override string GetItemInteractText (InventoryItem item)
		{
			return "Put Pyjamas on Brother";
		}
		
		/// <summary>
		/// Checks run in order: dirty, then wet, then not reading. The not-reading refusal also
		/// calls StartWander, which drops the comic and ends the reading. On success the sprite
		/// switches to pyjamas, the player's item is taken, and a 3-second countdown starts that
		/// the Read case in Update waits on.
		/// </summary>
		public override bool ItemInteract (InventoryItem item)
		{
			Pyjamas pyjamas = item as Pyjamas;
			
			if (!pyjamas.Clean)
			{
				AloneGame.Instance.Player.SayText("Not while they are dirty!", 2.0f);
				return false;
			}
			else if (pyjamas.Wet)
			{
				AloneGame.Instance.Player.SayText("Not while they are wet!", 2.0f);
				return false;
			}
			else if (behavior != EBrotherBehavior.Read)
			{
				AloneGame.Instance.Player.SayText("I need to get him to sit still first.", 2.0f);
				StartWander();
				return false;
			}
			else
			{
				if (AppStore.AchievementInterface != null)
				{
					AppStore.AchievementInterface.AwardAchievement("BrotherAsleep");
				}
				
				Animation.SpriteSheetImage = Image = PixGame.Instance.GetImage("BrotherPyjamas");
				
				PixGame.Instance.PlaySound("Zipper", Room.Volume);
				
				AloneGame.Instance.Player.Item = null;
				readyForBed = true;
				secondsToAction = 3;
				secondsSinceAction = 0;
				return true;
			}
		}
		
		/// <summary>
		/// Tickling always makes him giggle and, until pyjamas are on, breaks off whatever he was
		/// doing so he wanders.
		/// </summary>
		public override void Interact (PixEntity entity)
		{
			SayText("Hee hee!", 2.0f);
			
			if (!readyForBed)
				StartWander();
		}
		
		public void Activate()
		{
			Behavior = EBrotherBehavior.FollowAndTalk;
			targetObject = AloneGame.Instance.Player;
		}
		
		void Step()
		{
			// Footsteps are heard only in the room on screen.
			if (Room == AloneGame.Instance.CurrentRoom)
		        PixGame.Instance.PlaySound("Step");
		}
		
		/// <summary>
		/// Sets the wander interval to half a second measured from the last action, so he soon
		/// decides again.
		/// </summary>
		public override void Stop ()
		{
			base.Stop ();
			
			secondsToAction = 0.5f;
		}
		
		public override void Update(float secondsElapsed)
		{
			// Recomputed from his position each frame because he walks through side exits into
			// neighbouring rooms.
			Room = AloneGame.Instance.GetContainingRoom(this);
			
			// DX from before base.Update, compared later to detect starting, stopping and turning.
			float prevDX = DX;
			
			base.Update(secondsElapsed);
			
			itemInteractSeconds += secondsElapsed;
			secondsSinceAction += secondsElapsed;
			
			// Items are handled only where the player or his target is.
			if (Room == AloneGame.Instance.Player.Room ||
				(targetObject != null && Room == targetObject.Room))
			{
				if (item == null && !(item is RCCarAsItem) && !readyForBed)
				{
					InventoryItem temp = Scene.CheckCollision(this, "InventoryItem") as InventoryItem;
					if (temp != null)
					{
						// Only a small, still item qualifies; in the laundry room only detergent;
						// the same item again only after 10 seconds, another after 2; and only
						// comics can be taken out of a container.
						if (temp.Size == 1 && temp.DX == 0)
						if (!(Room is LaundryRoom) || temp is Detergent)
						if (itemInteractSeconds > 10 || (itemInteractSeconds > 2 && temp != lastHeldItem))
						if (temp is ComicBook || temp.Container == null)
						{
							item = temp;
							
							//Remove from container
							if (item.Container != null)
								item.Container.RemoveItem(true);
							
							PixGame.Instance.RemoveObject(item);
							
							SayText("Cool, " + (item.IsNamePlural ? "some ": "a ") + item.Name + "!", 2.0f);
							
							lastHeldItem = item;
							
							itemInteractSeconds = 0;
							PixGame.Instance.PlaySound(item.Sound, Room.Volume);
							
							// A comic makes him sit and read; the early return skips the bed check
							// and movement for this frame.
							if (item is ComicBook)
							{
								Behavior = EBrotherBehavior.Read;
								Stop();
								Acceleration = 0;
							    Animation.PlaySequence("Read");
								return;
							}
						}
						
					}
				}
				else if (item != null && !(item is ComicBook) && itemInteractSeconds > 5 && X > Room.StartX + PixGame.PixelScale * 50 && X < Room.EndX - PixGame.PixelScale * 50)
				{
					// A non-comic item is dropped after 5 seconds, but only when he is more than
					// 50 pixel-scale units from both room edges.
					SayText((item.IsNamePlural && item.IsDivisible ? "These " : "This ") + item.Name + (item.IsNamePlural && item.IsDivisible ? " are" : " is") + " boring!", 2.0f);
					
					DropItem();
				}
			}
			
			collidingEntity = Scene.CheckCollision(this, "Interactable") as InteractableEntity;
			// Reaching the bed with pyjamas on takes him out of the game and shows him lying in
			// it.
			if (collidingEntity is BrotherBed && readyForBed)
			{
				collidingEntity.Animation.PlaySequence("BrotherInBed");
			
				PixGame.Instance.RemoveObject(this);
				InBed = true;
			}
			else
			{
				switch (behavior)
				{
					// StayPut shares Wander, which skips seeking, chatter and entity interactions
					// unless the behavior is Wander.
					case EBrotherBehavior.StayPut:
					case EBrotherBehavior.Wander:
						Wander(secondsElapsed);
						break;
					case EBrotherBehavior.FindObject:
						FindObject(secondsElapsed);
						break;
					case EBrotherBehavior.FollowAndTalk:
						FollowAndTalk(secondsElapsed);
						break;
					case EBrotherBehavior.Read:
						// Waits out the 3 seconds set by ItemInteract; the comic is discarded
						// rather than dropped, and the bed becomes the search target.
						if (readyForBed && secondsSinceAction > secondsToAction)
						{
							SayText("I'm going to bed!", 2.0f);
							item = null;
							StartFindObject(((BedroomBrother)AloneGame.Instance.GetRoom("BedroomBrother")).BrotherBed);
						}
						break;
				}
				
				if (behavior != EBrotherBehavior.Read)
				{
					DX += Acceleration;
					
					//Check for start and stop walking (and change directions)
					if (DX > 0 && prevDX <= 0)
					{
						Animation.PlaySequence("WalkRight");
					}
					if (DX < 0 && prevDX >= 0)
					{
						Animation.PlaySequence("WalkLeft");
					}
					
					// Playback speed follows speed: a DX of 100 plays at 2.0.
					Animation.CurrentSequence.AnimationSpeed = Math.Abs(DX) * 0.02f;
					
					//If colliding with a closed side door, open it
					if (collidingEntity is SideDoor)
						if (!((SideDoor)collidingEntity).Open)
							((SideDoor)collidingEntity).Interact(this);
				}
			}
		}
		
		/// <summary>
		/// FloorLevel is set to his feet at Y + Height, so the negative DY throws the item upward
		/// before gravity brings it down to that level. Resetting itemInteractSeconds delays the
		/// next pickup.
		/// </summary>
		void DropItem()
		{
			if (item != null)
			{
				item.X = X + PixGame.PixelScale * 3;
				item.Y = Y + PixGame.PixelScale * 3;
				item.DX = PixGame.PixelScale * 15;
				item.DY = PixGame.PixelScale * -20;
				item.Gravity = item.BaseGravity;
				item.FloorLevel = Y + Height;
				item.Room = Room;
				PixGame.Instance.AddObject(item);
				
				PixGame.Instance.PlaySound(item.Sound, Room.Volume);
				
				item = null;
				
				itemInteractSeconds = 0;
			}
		}
		
		/// <summary>
		/// Dropping the item also ends reading, since the comic goes back into the scene.
		/// </summary>
		public void StartWander()
		{
			Animation.PlaySequence("WalkLeft");
			Behavior = EBrotherBehavior.Wander;
			targetObject = null;
			DropItem();
		}
		
		void Wander(float secondsElapsed)
		{
			InteractableEntity entity = Scene.CheckCollision(this, "Interactable") as InteractableEntity;
			// Walking left into the furnace stops him.
			if (entity is Furnace && DX < 0)
			{
				DX = 0;
				Acceleration = 0;
			}
			else if (behavior == EBrotherBehavior.Wander && (AloneGame.Instance.Player.Item is ComicBook || PixGame.Random.Next() < 0.001f))
			{
				// A wanderer starts searching for the player whenever the player holds a comic, or
				// at a small random chance each frame.
				StartFindObject(AloneGame.Instance.Player);
			}
			else
			{
				interactSeconds += secondsElapsed;
				
				if (secondsSinceAction > secondsToAction)
				{
					secondsSinceAction = 0;
					
					// A new interval of 2 to 5 seconds, then a 60% chance to run, split evenly
					// between left and right; otherwise he stands for 2 seconds and may talk when
					// within 50 pixel-scale units of the player in the room on screen.
					secondsToAction = 2 + PixGame.Random.Next() * 3;
					if (PixGame.Random.Next() < 0.6f)
					{
						if (PixGame.Random.Next() < 0.5f)
							Acceleration = RunSpeed;
						else
							Acceleration = -RunSpeed;
					}
					else
					{
						Acceleration = 0;
						
						//If Wandering and says something if close enough to Player
						if (behavior == EBrotherBehavior.Wander && !Speaking && Room == AloneGame.Instance.CurrentRoom && GetDistance(AloneGame.Instance.Player) < PixGame.PixelScale * 50)
							SaySomething();
						
						secondsToAction = 2;
					}
					
				}
				
				//Is colliding entity something that Brother should interact with while wandering
				if (behavior == EBrotherBehavior.Wander && collidingEntity != null)
				{
					// For entities other than doors and windows: after a second, and only in the
					// player's room, a 4% chance per frame to interact, toggling the walk frame
					// between 0 and 1.
					if (interactSeconds > 1.0 && Room == AloneGame.Instance.Player.Room && !(collidingEntity is Door) && !(collidingEntity is SideDoor) && !(collidingEntity is SideWindow))
						if (PixGame.Random.Next() < 0.04f)
						{
							collidingEntity.Interact(this);
							Animation.SetFrame(1 - Animation.CurrentFrame);
							Acceleration = 0;
							interactSeconds = 0;
						}
					// For doors: after 3 seconds and while moving, a 4% chance per frame to drop
					// the item and go through, then wait a second before the next action.
					if (collidingEntity is Door && interactSeconds > 3.0)
						if (DX != 0 && PixGame.Random.Next() < 0.04f)
						{
							DropItem();
							collidingEntity.Interact(this);
							Acceleration = 0;
							secondsSinceAction = 0;
							secondsToAction = 1;
						}
				}
			}
		}
		
		/// <summary>
		/// Level with the target (same bounding-box bottom), he aims 10 pixel-scale units behind
		/// it: left of its X while it moves right, right of its right edge otherwise. If it leaves
		/// his floor he heads to where it was last seen, and once he is in that room without seeing
		/// it he starts a full search.
		/// </summary>
		void FollowAndTalk(float secondsElapsed)
		{
			float targetX = 0;
			if (targetObject.BoundingBox.Bottom == BoundingBox.Bottom)
			{
				lastTargetX = targetObject.X;
				lastTargetRoom = targetObject.Room;
				
				if (targetObject.DX > 0)
					targetX = targetObject.X - PixGame.PixelScale * 10;
				else
					targetX = targetObject.BoundingBox.Right + PixGame.PixelScale * 10;
				
				if (!Speaking && PixGame.Random.Next() < 0.01f)
					SaySomething();
				
				// A small chance to lose interest, except when following the car or when the
				// player holds a comic.
				if (!(targetObject is RCCar) && !(AloneGame.Instance.Player.Item is ComicBook) && PixGame.Random.Next() < 0.001f)
					Behavior = EBrotherBehavior.Wander;
			}
			else
			{
				if (Room == lastTargetRoom)
				{
					StartFindObject(targetObject);
					return;
				}
				else
					targetX = lastTargetX;
			}
			
			// He stops within 5 pixel-scale units of the target point and otherwise runs toward
			// it.
			if (Math.Abs(X - targetX) < PixGame.PixelScale * 5)
				Acceleration = 0;
			else if (X < targetX)
				Acceleration = RunSpeed;
			else
				Acceleration = -RunSpeed;
		}
		
		/// <summary>
		/// Car lines come first, then comic lines while the player holds a comic, else general
		/// chatter. The Whatcha line is finished with the player's item: a single, non-divisible
		/// item named Ball gives Whatcha doing with, a line break, then that Ball?; with empty
		/// hands he stays quiet.
		/// </summary>
		void SaySomething()
		{
			string text;
			if (targetObject is RCCar)
				text = sayCarTextBucket.Choose();
			else if (AloneGame.Instance.Player.Item is ComicBook)
				text = sayComicTextBucket.Choose();
			else
			{
				text = sayTextBucket.Choose();
				
				if (text.StartsWith("Whatcha"))
				{
					if (AloneGame.Instance.Player.Item == null)
						return;
					text += (AloneGame.Instance.Player.Item.IsNamePlural && AloneGame.Instance.Player.Item.IsDivisible ? "those " : "that ") + AloneGame.Instance.Player.Item.Name + "?";
				}
			}
			
			SayText(text, 2.0f);
		}
		
		/// <summary>
		/// Clears visited rooms and the back stack, marks the current room visited, forces an exit
		/// choice on the first FindObject call, and drops any held item.
		/// </summary>
		public void StartFindObject(RoomObject target)
		{
			targetObject = target;
			Behavior = EBrotherBehavior.FindObject;
			visitedRooms.Clear();
			backStack.Clear();
			needExit = true;
			visitedRooms[Room] = true;
			DropItem();
		}
		
		void FindObject(float secondsElapsed)
		{
			//Case: In Object's Room
			if (Room == targetObject.Room)
			{
				if (targetObject is BrotherBed)
				{
					needExit = false;
					desiredPosition = targetObject.MidX;
				}
				else
				{
					secondsSinceAction = 0;
					secondsToAction = 0;
					
					interactSeconds = 0;
					
					Behavior = EBrotherBehavior.FollowAndTalk;
					Acceleration = 0;
					return;
				}
			}
			
			if (needExit)
			{
				FindExit();
			}
			
			// Within 2 pixel-scale units of the goal a door is used and, unless he is returning
			// along the back stack, the far door's centre is pushed so he can come back through
			// it; either way the next exit is chosen on the following call.
			if (Math.Abs(X - desiredPosition) < PixGame.PixelScale * 2)
			{
				//If in a door, go through it
				if (collidingEntity is Door)
				{
					Door otherEntity = ((Door)collidingEntity).OtherDoor;
					collidingEntity.Interact(this);
					if (!backtracking)
						backStack.Push(otherEntity.X + otherEntity.Width / 2f);
				}
				backtracking = false;
				needExit = true; 
			}
			else
			{
				if (desiredPosition < X)
					Acceleration = -RunSpeed;
				else
					Acceleration = RunSpeed;
			}
		}
		
		/// <summary>
		/// Greedy choice among exits to unvisited rooms, each scored by straight-line distance from
		/// its arrival point (the far door, or this room's edge at floor middle for side exits) to
		/// the target's X and bottom. Side exits aim 2 pixel-scale units past the edge, minus his
		/// width on the left so his whole body crosses, and push a point just inside this room as
		/// the way back. Doors push their way back only when actually used.
		/// </summary>
		void FindExit()
		{
			needExit = false;
			float closest = float.MaxValue;
			Room closestRoom = null;
			float closestX = 0;
			float closestBack = 0;
			bool closestMain = false;
			
			Vector2 targetPosition = new Vector2(targetObject.X, targetObject.BoundingBox.Bottom);
			foreach (Door entity in Room.Doors)
			{
				if (entity.OtherDoor == null || visitedRooms.ContainsKey(entity.OtherDoor.Room))
					continue;
				
				float tempDistance = Vector2.Distance(new Vector2(entity.OtherDoor.X, entity.OtherDoor.BoundingBox.Bottom), targetPosition);
				if (tempDistance < closest)
				{
					closest = tempDistance;
					closestX = entity.X + entity.Width / 2f;
					closestRoom = entity.OtherDoor.Room;
					closestMain = false;
				}
			}
			if (Room.HasLeftExit)
			{
				if (!visitedRooms.ContainsKey(Room.GetRoomToLeft()))
				{
					float tempDistance = Vector2.Distance(new Vector2(Room.StartX, Room.FloorMid), targetPosition);
					if (tempDistance < closest)
					{
						closest = tempDistance;
						closestX = Room.StartX - Width - PixGame.PixelScale * 2;
						closestRoom = Room.GetRoomToLeft();
						closestBack = Room.StartX + PixGame.PixelScale * 2;
						closestMain = true;
					}
				}	
			}
			if (Room.HasRightExit)
			{
				if (!visitedRooms.ContainsKey(Room.GetRoomToRight()))
				{
					float tempDistance = Vector2.Distance(new Vector2(Room.EndX, Room.FloorMid), targetPosition);
					if (tempDistance < closest)
					{
						closest = tempDistance;
						closestX = Room.EndX + PixGame.PixelScale * 2;
						closestRoom = Room.GetRoomToRight();
						closestBack = Room.EndX - Width - PixGame.PixelScale * 2;
						closestMain = true;
					}
				}	
			}
			
			if (closestRoom != null)
			{
				desiredPosition = closestX;
				visitedRooms[closestRoom] = true;
				if (closestMain)
					backStack.Push(closestBack);
			}
			else if (backStack.Count > 0)
			{
				desiredPosition = backStack.Pop();
				backtracking = true;
			}
			else
				StartFindObject(targetObject);
		}
	}
}
