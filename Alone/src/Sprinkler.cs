/*
 * Runs a lawn sprinkler that the player toggles. The On setter refuses to turn it on until the dog
 * is eating. While on, it keeps a sound going and emits water into the game's shared particle
 * system each frame. Turning it on also calls the neighbour's Sprinkle, and Lawnmower checks On
 * before allowing sabotage.
 */
using PixelEngine;
using AdventureLib;

namespace Alone
{
	public class Sprinkler : InteractableEntity
	{
		bool on;
		/// <summary>
		/// Kept so AddedToGame can set the water's floor from the room.
		/// </summary>
		SimplePhysicsParticle waterParticle;
		PixSoundInstance sprinklerSound;

		public Neighbor Neighbor { get; set; }
		public Dog Dog { get; set; }

		public bool On
		{
			get
			{
				return on;
			}
			set
			{
				// A refused turn-on returns before on changes, so the sprinkler stays off.
				if (value && !Dog.Eating)
				{
					PixGame.Instance.PlaySound("DogBark");
					AloneGame.Instance.Player.SayText("The dog seems protective of the sprinkler.\nI don't want to get bitten.", 2);
					return;
				}
				on = value;

				if (on)
				{
					// A sound is started only if none is playing, so repeated On = true does not
					// stack sounds.
					if (sprinklerSound==null)
					{
						sprinklerSound = PixGame.Instance.StartSound("Sprinkler", true);
						sprinklerSound.SetVolume(Room.Volume);
					}
				}
				else
				{
					if (sprinklerSound != null)
					{
						sprinklerSound.Stop();
						sprinklerSound = null;
					}
				}
			}
		}

		public override string ActionString
		{
			get
			{
				return On ? "Turn off Sprinkler" : "Turn on Sprinkler";
			}
		}

		public Sprinkler ()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("Sprinkler"), 
			                             3 * PixGame.PixelScale, 3 * PixGame.PixelScale);
			Animation.AddSequence ("Default", new int[]{ 0 });
			Depth = .91f;

			// Registers "Water" in the game-wide particle system as soon as the sprinkler is
			// built.
			AloneGame.Instance.PixelParticleSystem.AddParticleType("Water", 
			                                              waterParticle = new SimplePhysicsParticle
			                                              {
			                                              	Frames = new int[]{0},
			                                              	Duration = .75f,
			                                              	DurationRand = .3f,
			                                              	DX = PixGame.PixelScale * -60,
			                                              	DY = PixGame.PixelScale * -60,
			                                              	VelocityRand = PixGame.PixelScale * 60,
			                                              	Gravity = PixGame.PixelScale * 100,
			                                              	Fade = true
			                                              });
		}
		
		public override void AddedToGame ()
		{
			base.AddedToGame ();
			waterParticle.BaseY = Room.FloorBack;
		}
		
		public override void Interact (PixEntity entity)
		{
			base.Interact (entity);
			if (entity is AlonePlayer)
			{
				// When the dog refuses, On stays false, so Sprinkle is not called.
				On = !On;
				if (On)
				{
					Neighbor.Sprinkle();
				}
			}
		}
		
		public override void Update (float secondElapsed)
		{
			base.Update (secondElapsed);
			if (On)
			{
				// One water particle per frame, at the sprinkler's corner.
				AloneGame.Instance.PixelParticleSystem.Emit ("Water", X, Y, Depth);
			}

			if (sprinklerSound != null)
			{
				sprinklerSound.SetVolume(Room.Volume);
			}
		}
	}
}
