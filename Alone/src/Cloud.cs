/*
 * Picks a cloud image at random on creation and sends it back to MinX whenever it passes MaxX, so
 * drifting clouds loop.
 */
using System;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace Alone
{
	public class Cloud : PixEntity
	{
		/// <summary>
		/// Cloud2 is entered with twice the weight of Cloud1.
		/// </summary>
		RandomBucket<string> cloudBucket = new RandomBucket<string>(PixGameBase.Random).Add("Cloud1", 1).Add("Cloud2", 2);

		public float MinX { get; set; }
		public float MaxX { get; set; }

		public Cloud ()
		{
			var image = PixGame.Instance.GetImage(cloudBucket.Choose());
			Animation = new PixAnimation(image, image.Width, image.Height);
			Animation.AddSequence("Default", new int[]{0});
		}
		
		public override void Update (float secondsElapsed)
		{
			base.Update (secondsElapsed);

			// wrap around
			if (X > MaxX)
			{
				X = MinX;
			}
		}
	}
}
