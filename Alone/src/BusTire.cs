/*
 * An entity that loops a two-frame animation from the BusTire image, with frames of 10 by 3 scaled
 * pixels, starting once added.
 */
using PixelEngine;
using AdventureLib;

namespace Alone
{
	public class BusTire:PixEntity
	{
		public BusTire()
		{
			Animation=new PixelEngine.PixAnimation(AloneGame.Instance.GetImage("BusTire"),10*PixGame.PixelScale,3*PixGame.PixelScale);
			Animation.AddSequence("Rotate",new int[] {0,1},7,true);
		}

		public override void AddedToGame()
		{
			base.AddedToGame();

			Animation.PlaySequence("Rotate");
		}
	}
}
