/*
 * Runs the neighbour's lawnmower, which plays an engine sound at the room's volume while on and
 * smokes once sabotaged. Any item gives a sabotage label, but ItemInteract succeeds only with a
 * full Vase while the neighbour's sprinkler is on. Success turns the mower off, which stops the
 * sound, and takes the vase from the player's hands. Interact with empty hands only explains why
 * nothing can be done yet.
 */
using System;
using PixelEngine;
using AdventureLib;

namespace Alone
{
	/// <summary>
	/// The lawnmower.  Has to be on to sabotage it.
	/// </summary>
	public class Lawnmower : ItemInteractableEntity
	{
		bool on;
		/// <summary>
		/// Setting false stops and drops the sound. Setting true does not restart it.
		/// </summary>
		public bool On
		{
			get
			{
				return on;
			}
			set
			{
				on = value;

				// turn off the sound if we're off
				if (!on)
				{
					if (lawnmowerSound != null)
					{
						lawnmowerSound.Stop();
						lawnmowerSound = null;
					}
				}
			}
		}

		PixSoundInstance lawnmowerSound;
		PixParticleSystem smokeParticleSystem;

		public Neighbor Neighbor { get; set; }

		public override string ActionString
		{
			get
			{
				// The label shows only while running and with empty hands. With an item held, the
				// item action is offered instead.
				return on && AloneGame.Instance.Player.Item == null ? "Sabotage Lawnmower" : null;
			}
		}

		public
		Lawnmower ()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("Lawnmower"),
			                             13 * PixGame.PixelScale, 11 * PixGame.PixelScale);
			Animation.AddSequence ("MowLeft", new int[]{ 0 });
			Animation.AddSequence ("MowRight", new int[]{ 1 });
			Depth = .92f;
			smokeParticleSystem = new PixParticleSystem(PixGame.Instance.GetImage("Smoke"), PixGame.PixelScale * 4,
			                                            PixGame.PixelScale * 4, 50);
			smokeParticleSystem.AddParticleType("Smoke", new SimplePhysicsParticle
			                                    {
			                                    	Frames = new int[]{0},
			                                    	Duration = 1.5f, 
			                                    	DurationRand = 1, 
			                                    	DX = 0,
			                                    	DY = -PixGame.PixelScale * 6,
			                                    	VelocityRand = PixGame.PixelScale * 3,
			                                    	Gravity = 0,
			                                    	Fade = true
			                                    });
			// The backing field is set directly, so the setter's sound logic doesn't run before
			// the sound exists.
			on = true;
		}
		
		public override void AddedToGame ()
		{
			base.AddedToGame ();
			lawnmowerSound = PixGame.Instance.StartSound("Lawnmower", true);
			// Starts silent, and Update raises it to the room's volume each frame.
			lawnmowerSound.SetVolume(0);
		}
		
		public override bool CanItemInteract (InventoryItem item)
		{
			// Every item is accepted here so its text appears, and ItemInteract decides what
			// works.
			return true;
		}
		
		public override string GetItemInteractText (InventoryItem item)
		{
			return "Sabotage Lawnmower with " + item.Name;
		}
		
		public override bool ItemInteract (InventoryItem item)
		{
			if (item is Vase && (item as Vase).Full)
			{
				// Sabotage needs the sprinkler running; without it the attempt is refused and the
				// vase is kept.
				if (!Neighbor.Sprinkler.On)
				{
					AloneGame.Instance.Player.SayText("I'd love to,\nbut he'd see me!", 2);
					return false;
				}
				On = false;
				// The vase is consumed, not dropped.
				AloneGame.Instance.Player.Item = null;
				
				PixGame.Instance.PlaySound("LawnmowerSputter");
				if (AppStore.AchievementInterface != null)
				{
					AppStore.AchievementInterface.AwardAchievement("MowerSabotaged");
				}
				return true;
			}
			else if (item is Screwdriver)
			{
				AloneGame.Instance.Player.SayText("I could hurt myself\ntrying that!", 2);
				return false;
			}
			AloneGame.Instance.Player.SayText("That won't work!", 2);
			return false;
		}
		
		public override void Interact (PixEntity entity)
		{
			base.Interact (entity);
			if (entity is AlonePlayer)
			{
				if (on)
				{
					if (AloneGame.Instance.Player.Item == null)
					{
						if (!Neighbor.Sprinkler.On)
						{
							AloneGame.Instance.Player.SayText("I'd love to,\nbut he'd see me!", 2);
						}
						else
						{
							AloneGame.Instance.Player.SayText("With what?", 2);
						}
					}
				}
			}
		}
		
		public override void Update (float secondsElapsed)
		{
			base.Update (secondsElapsed);
			
			if (lawnmowerSound != null)
			{
				// Following the room's volume makes the engine louder or quieter as the room's
				// Volume changes.
				lawnmowerSound.SetVolume(Room.Volume);
			}
			
			// update smoke!
			if (!On)
			{
				// emit from the top that goes up and drifts off

				if (PixGame.Random.Next() < .1f)
				{
					// Smoke comes from the top centre, a quarter of the way down, on frames whose
					// random draw is below .1.
					smokeParticleSystem.Emit ("Smoke", X + Width / 2, Y + Height / 4, .94f);
				}
				
				// Smoke only moves while the mower is off, but Draw renders it every frame.
				smokeParticleSystem.Update (secondsElapsed);
			}
		}
		
		public override void Draw ()
		{
			base.Draw ();
			smokeParticleSystem.Draw();
		}
	}
}
