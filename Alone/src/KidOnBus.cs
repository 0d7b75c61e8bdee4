/*
 * Two intro entities on a shared 9 by 10 frame grid, doubled on top of the pixel scale. The girl
 * is a speaker with one-shot sit and window-opening poses, and the kids cycle three frame pairs
 * through six looping sequences at different speeds.
 */
using PixelEngine;
using AdventureLib;

namespace Alone
{
	public class GirlOnBus:Speaker
	{
		public GirlOnBus()
		{
			Animation=new PixelEngine.PixAnimation(AloneGame.Instance.GetImage("GirlOnBus"),9*PixGame.PixelScale*2,10*PixGame.PixelScale*2);
			Animation.AddSequence("Sit",new int[] {0},0,false);
			Animation.AddSequence("StartOpen",new int[] {1},0,false);
			Animation.AddSequence("EndOpen",new int[] {2,3},0.6f,false);
			SpeechYOffset=PixGame.PixelScale*7;
		}
	}

	public class KidOnBus:PixEntity
	{
		public KidOnBus()
		{
			Animation=new PixelEngine.PixAnimation(AloneGame.Instance.GetImage("KidsOnBus"),9*PixGame.PixelScale*2,10*PixGame.PixelScale*2);
			Animation.AddSequence("Kid0",new int[] {4,5},1.3f,true);
			Animation.AddSequence("Kid1",new int[] {0,1},0.6f,true);
			Animation.AddSequence("Kid2",new int[] {2,3},1.2f,true);
			Animation.AddSequence("Kid3",new int[] {4,5},0.9f,true);
			Animation.AddSequence("Kid4",new int[] {0,1},1.8f,true);
			Animation.AddSequence("Kid5",new int[] {2,3},1.5f,true);
		}
	}
}
