/*
 * Draws a tree that sheds petals. When added it registers the "PetalBackground" drift particle
 * with its floor at the room's back floor, and on random frames Update emits one petal from a
 * chosen blossom.
 */
using System;
using AdventureLib;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace Alone
{
	public class FloweringTree : SimpleObject
	{
		/// <summary>
		/// Blossom positions in art pixels from the tree's corner, scaled by PixelScale when
		/// emitting.
		/// </summary>
		static Vector2[] flowerOffsets = new Vector2[] {new Vector2(2, 7), new Vector2(9, 10), 
															new Vector2(12, 2), new Vector2(4, 3)};
		/// <summary>
		/// All four blossom indices carry equal weight.
		/// </summary>
		static RandomBucket<int> flowerBucket = new RandomBucket<int>().Add(0, 2).Add(1, 2).Add(2, 2).Add(3, 2);

		public FloweringTree ()
			: base("Tree")
		{
		}
		
		public override void AddedToGame ()
		{
			base.AddedToGame ();

			// use the background petal system to make particles fall from the tree!
			AloneGame.Instance.PixelParticleSystem.AddParticleType ("PetalBackground",
			                                          new DriftParticle{ Duration = 4, DurationRand = .5f,
				DriftDX = 60, DriftDY = 18, DriftDelta = 60, BaseY = Room.FloorBack, Fade = true });
		}
		
		public override void Update (float secondsElapsed)
		{
			base.Update (secondsElapsed);
			// A petal is emitted only on frames where the random draw is below .01.
			if (PixGame.Random.Next() < .01f)
			{
				var offset = flowerOffsets[flowerBucket.Choose()];
				AloneGame.Instance.PixelParticleSystem.Emit ("PetalBackground",
				                                              X + offset.X * PixGame.PixelScale,
				                                              Y + offset.Y * PixGame.PixelScale,
				                                              Depth - .001f, new PixColor(242, 255, 195, 255));
			}
		}
	}
}
