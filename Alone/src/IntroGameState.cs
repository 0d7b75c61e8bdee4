/*
 * A game state that adds the intro with the screen fully covered on start and hides the letterbox
 * again on stop.
 */
using PixelEngine;

namespace Alone
{
	public class IntroGameState:PixGameState
	{
		private IntroSequence introSequence=new IntroSequence();

		public override void Start()
		{
			base.Start();

			AloneGame.Instance.AddObject(introSequence);

			AloneGame.Instance.DesiredOverlayAlpha=AloneGame.Instance.CurrentOverlayAlpha=1;
		}

		public override void Stop()
		{
			base.Stop();

			AloneGame.Instance.LetterBox.Visible=false;
		}
	}
}
