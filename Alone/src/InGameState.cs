/*
 * A game state that starts the base state, then builds and begins a new AloneGame session.
 */
using PixelEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Alone
{
	public class InGameState : PixGameState
	{
		public override void Start ()
		{
			base.Start ();
			
			AloneGame.Instance.StartGame();
		}
	}
}
