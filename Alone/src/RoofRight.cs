/*
 * An empty room named RoofRight, holding no objects.
 */
using PixelEngine;
using Sce.PlayStation.Core;

namespace Alone
{
	//
	// Empty room
	//
	public class RoofRight : AdventureLib.Room
	{
		/// <summary>
		/// Placed one room width to the right of RoofLeft, at the same y of minus two room heights.
		/// </summary>
		public RoofRight()
			: base(AdventureLib.Room.RoomWidth, -AdventureLib.Room.RoomHeight * 2, "RoofRight")
		{
		}
	}
}
