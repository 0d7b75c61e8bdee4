/*
 * Shows a list of strings one at a time, centred on screen, each fading in, holding, fading out
 * and then pausing, with every step one second by default. Update walks a four-state machine whose
 * timer resets at each change, and after each pause it moves to the next string. Past the last
 * string it sets Finished. Credits must be set before the object is added, because AddedToGame
 * calls Reset, which reads the first entry. Draw paints the text white at the current alpha.
 */
using PixelEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Alone
{
	public class FadeCredits : PixObject
	{
		private PixText creditText;
		private int position;
		private float alpha;
		
		private float secondsSoFar;
		private EFadeState fadeState;
		
		public string[] Credits { get; set; }
		public float FadeInSeconds { get; set; }
		public float ShowSeconds { get; set; }
		public float FadeOutSeconds { get; set; }
		public float BetweenSeconds { get; set; }
		public bool Finished { get; private set; }
		
		public FadeCredits()
		{
			creditText = new PixText()
			{
				Font = PixGame.Instance.GetFont("LargeFont")
			};
			
			creditText.Depth = 0.1f;
			creditText.DrawAbsolute = true;
			
			FadeInSeconds = 1.0f;
			ShowSeconds = 1.0f;
			FadeOutSeconds = 1.0f;
			BetweenSeconds = 1.0f;
			
			alpha = 0;
		}
		
		public override void SetScene(PixScene scene)
		{
			base.SetScene(scene);
			
			// The owned text object is moved into the same scene so it can draw there.
			creditText.SetScene(scene);
		}
		
		public override void AddedToGame()
		{
			base.AddedToGame();
			
			Reset();
		}
		
		public void Reset()
		{
			position = 0;
			secondsSoFar = 0;
			fadeState = EFadeState.In;
			Finished = false;
			UpdateCredit();
		}
		
		public override void Update(float secondsElapsed)
		{
			// Once finished the credits stay hidden, however long they are left in the game.
			if (Finished)
				return;
			
			secondsSoFar += secondsElapsed;
			
			switch (fadeState)
			{
			case EFadeState.In:
				// Time beyond each threshold is dropped when the timer resets. With FadeInSeconds
				// 1, alpha is 0.25 at 0.25 seconds.
				if (secondsSoFar > FadeInSeconds)
				{
					alpha = 1;
					fadeState = EFadeState.Show;
					secondsSoFar = 0;
				}
				else
				{
					alpha = secondsSoFar / FadeInSeconds;
				}
				break;
					
			case EFadeState.Show:
				alpha = 1;
				if (secondsSoFar > ShowSeconds)
				{
					fadeState = EFadeState.Out;
					secondsSoFar = 0;
				}
				break;
					
			case EFadeState.Out:
				if (secondsSoFar > FadeOutSeconds)
				{
					alpha = 0;
					fadeState = EFadeState.Between;
					secondsSoFar = 0;
				}
				else
				{
					alpha = 1.0f - secondsSoFar / FadeOutSeconds;
				}
				break;
					
			// With the default durations each credit takes a little over 4 seconds, so three
			// credits finish after about 12.
			case EFadeState.Between:
				alpha = 0;
				if (secondsSoFar > BetweenSeconds)
				{
					fadeState = EFadeState.In;
					secondsSoFar = 0;
					position++;
					
					if (position == Credits.Length)
					{
						Finished = true;
					}
					else
					{
						UpdateCredit();
					}
				}
				break;
			}
		}
		
		private void UpdateCredit()
		{
			// Centred on screen: with ScreenWidth 960 and a text width of 200, X is 380.
			creditText.Text = Credits[position];
			
			creditText.X = (PixGame.Instance.ScreenWidth - creditText.Width) / 2;
			creditText.Y = (PixGame.Instance.ScreenHeight - creditText.Height) / 2;
		}

		public override void Draw()
		{
			creditText.Color = new PixColor(1, 1, 1, alpha);
			creditText.Draw();
		}
	}
}
