/*
 * A character on the phone who becomes distracted when DrinkWine is called. AddedToGame starts the
 * looping phone sound and animation, and Update keeps that sound at the room's volume. DrinkWine
 * stops the sound and clears it, so it must come after AddedToGame and only once.
 */
using PixelEngine;
using AdventureLib;

namespace Alone
{
	public class Mom : Speaker
	{
		PixSoundInstance phoneSound;
		
		bool distracted;
		public bool Distracted { get { return distracted; } private set { distracted = value; } }
		
		public Mom()
		{
            Animation = new PixAnimation(PixGame.Instance.GetImage("Mom"), 9 * PixGame.PixelScale, 14 * PixGame.PixelScale);
            Animation.AddSequence("Stand", new int[] {0});
            Animation.AddSequence("StandPhone", new int[] {1, 2, 2, 1, 3, 1, 1, 2}, 1.8f, true);
            Animation.AddSequence("DrinkWine", new int[] {4, 5}, 0.6f, true);
            Animation.AddSequence("EatIceCream", new int[] {6, 7}, 0.6f, true);
		}
		
		
		public override void AddedToGame()
		{
			base.AddedToGame();
			
			Animation.PlaySequence("StandPhone");
			phoneSound = PixGame.Instance.StartSound("MomPhone", true);
			phoneSound.SetVolume(Room.Volume);
		}
		
		public void DrinkWine()
		{
			phoneSound.Stop();
			phoneSound = null;
			
			// Kids-only builds show ice cream instead of wine.
			if (AppStore.IsKidsOnly)
				Animation.PlaySequence("EatIceCream");
			else
				Animation.PlaySequence("DrinkWine");
			
			SayText("Thanks, honey!\nGo on upstairs if you like.", 3.0f);
			
			Distracted = true;
		}
		
		public override void Update (float secondsElapsed)
		{
			base.Update (secondsElapsed);
			
			if (phoneSound != null)
				phoneSound.SetVolume(Room.Volume);
		}
	}
}
