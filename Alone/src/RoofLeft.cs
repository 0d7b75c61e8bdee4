/*
 * An empty room named RoofLeft, holding no objects.
 */
using PixelEngine;
using Sce.PlayStation.Core;

namespace Alone
{
	//
	// Empty room
	//
	public class RoofLeft : AdventureLib.Room
	{
		/// <summary>
		/// Placed at x zero and y of minus two room heights.
		/// </summary>
		public RoofLeft()
			: base (0,-AdventureLib.Room.RoomHeight * 2, "RoofLeft")
		{
		}
	}
}
