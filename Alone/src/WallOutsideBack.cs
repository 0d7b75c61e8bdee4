using Sce.PlayStation.Core;
using AdventureLib;
using PixelEngine;

namespace Alone
{
	//
	// Room: "WallOutsideBack"
	//
	public class WallOutsideBack : Room
	{
		#region Properties

		// These are first convenience properties
		// There are provided for code clarity: to make the code easier to read and understand
		// These are read only wrappers around the classes or objects they represent

		// "Window"
		private OutsideWindow _window;
		public OutsideWindow Window
		{
			get { return _window; }
			private set { _window = value; }
		}

		#endregion


		/// <summary>
		/// Uses the same -10000 offset as BedroomBrother and sits one room width to its left, so
		/// the window lines up with that off-grid room. Its name string differs from the class
		/// name.
		/// </summary>
		public WallOutsideBack ()
			: base (-Room.RoomWidth * 2, -10000 - Room.RoomHeight, "HouseWallBack")
		{
			Window = new OutsideWindow();
			Window.X = EndX - Window.Width - PixGame.PixelScale * 25;
			Window.Y = StartY + PixGame.PixelScale * 23;

			// Shifts where the door entity sits on the window by 3 scaled pixels, the same value
			// InsideWindow uses.
			Window.DoorEntityYOffset = PixGame.PixelScale * 3;


			AddObject(Window);
		}
	}
}
