/*
 * Shows a trapdoor with a closed frame and an open frame, and sets it to closed each time it is
 * added to the game.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
	public class Trapdoor : RoomObject
	{
		
		public Trapdoor()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("Trapdoor"), PixGame.PixelScale * 14, PixGame.PixelScale * 13);
			Animation.AddSequence("Closed", new int[]{0});
			Animation.AddSequence("Open", new int[]{1});
		}
		
		public override void AddedToGame ()
		{
			base.AddedToGame ();
			Animation.PlaySequence("Closed");
		}
	}
}
