/*
 * Runs a garage door whose state comes only from the frame shown. Frame 0 is closed, frame 2 is
 * open and frame 1 is mid-motion, and Toggle starts a move only from either end state.
 */
using PixelEngine;
using AdventureLib;

namespace Alone
{
	public class GarageDoor : RoomObject
	{
		public bool Open
		{
			get
			{
				// True only after the "Open" sequence reaches its last frame, not while it plays.
				return Animation.CurrentSequence.Frames[Animation.CurrentFrame] == 2;
			}
		}

		public GarageDoor ()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("GarageDoor"),
			                             27 * PixGame.PixelScale, 25 * PixGame.PixelScale);
			Animation.AddSequence ("Closed", new int[]{ 0 });
			Animation.AddSequence ("Open", new int[]{ 1, 2 }, .6f);
			Animation.AddSequence ("Close", new int[]{ 1, 0 }, .6f);
			Depth = .3f;
		}
		
		public override void AddedToGame ()
		{
			base.AddedToGame ();

			Animation.PlaySequence("Closed");
		}
		
		public void Toggle ()
		{
			var frame = Animation.CurrentSequence.Frames[Animation.CurrentFrame];
			if (frame == 0)
			{
				Animation.PlaySequence ("Open");
				PixGame.Instance.PlaySound("GarageDoor");
			}
			else if (frame == 2)
			{
				Animation.PlaySequence ("Close");
				PixGame.Instance.PlaySound("GarageDoor");
			}
		}
	}
}
