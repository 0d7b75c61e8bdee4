/*
 * A seated character who changes the TV channel every 5 to 10 seconds while awake and, once Sleep
 * is called, snores and gives off Z particles instead. Sleeping is derived from whether the snore
 * sound exists, so Sleep is the only switch and nothing here wakes him. The sound volume follows
 * the room's volume each frame.
 */
using System;
using Sce.PlayStation.Core;
using PixelEngine;
using AdventureLib;

namespace Alone
{
	public class Dad : Speaker
	{
		PixSoundInstance sleepSound;
		PixParticleSystem sleepParticleSystem;
		
		TV tv;
		public TV TV { get { return tv; } set { tv = value; } }
		
		/// <summary>
		/// Counts down in Update; starting at 0, the first Update after he is added already changes
		/// the channel unless it is set first.
		/// </summary>
		float changeChannelSeconds;
		public float ChangeChannelSeconds { get { return changeChannelSeconds; } set { changeChannelSeconds = value; } }
		
		public bool Sleeping { get { return sleepSound != null; } }
		
		public Dad()
		{
            Animation = new PixAnimation(PixGame.Instance.GetImage("Dad"), 16 * PixGame.PixelScale, 18 * PixGame.PixelScale);
            Animation.AddSequence("Sit", new int[] {0});
            Animation.AddSequence("ChangeChannel", new int[] {1, 0}, 2.4f);
            Animation.AddSequence("Sleep", new int[] {2});
            
            sleepParticleSystem = new PixParticleSystem(PixGame.Instance.GetImage("Z"), (PixGame.PixelScale / 2) * 8, (PixGame.PixelScale / 2) * 8, 10);
            sleepParticleSystem.AddParticleType("Z", new SimplePhysicsParticle() {
            	Frames = new int[] {0}, Duration = 1.0f, DurationRand = 0.5f, DX = -PixGame.PixelScale * 5, DY = PixGame.PixelScale * -3, VelocityRand = PixGame.PixelScale * 2, Gravity = 0.0f, Fade = true
            });
		}
		
		
		public override void AddedToGame()
		{
			base.AddedToGame();
			Animation.PlaySequence("Sit");
		}
		
		public override void Update (float secondsElapsed)
		{
			base.Update (secondsElapsed);
			
			ChangeChannelSeconds -= secondsElapsed;
			
			if (sleepSound != null)
				sleepSound.SetVolume(Room.Volume);
			
			if (Sleeping)
			{
				// A 4% chance per frame to emit a Z; particles update only while he sleeps but are
				// drawn every frame.
				if (PixGame.Random.Next() < 0.04f)
					sleepParticleSystem.Emit("Z", X + PixGame.PixelScale * 5, Y + PixGame.PixelScale * 3, Depth - 0.01f);
				sleepParticleSystem.Update(secondsElapsed);
			}
			else
			{
				if (ChangeChannelSeconds < 0)
				{
					Animation.PlaySequence("ChangeChannel", 0, true);
					
					TV.ChangeChannel();
					// The player's context is refreshed after each channel change.
					AloneGame.Instance.Player.UpdateContext();
					ChangeChannelSeconds = 5 + PixGame.Random.Next() * 5;
				}
			}
		}
		
		public override void Draw ()
		{
			base.Draw ();

			sleepParticleSystem.Draw();
		}
		
		public void Sleep()
		{
			sleepSound = PixGame.Instance.StartSound("Snoring", true);
			sleepSound.SetVolume(Room.Volume);
			
            Animation.PlaySequence("Sleep");
            
            ((LivingRoom)AloneGame.Instance.GetRoom("LivingRoom")).SideDoor.OpenAction = null;
		}
		
	}
}
