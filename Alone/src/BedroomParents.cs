using Sce.PlayStation.Core;
using AdventureLib;
using PixelEngine;

namespace Alone
{
	//
	// Room: "BedroomParents"
	//
	public class BedroomParents : Room
	{
		#region Properties

		// These are first convenience properties
		// There are provided for code clarity: to make the code easier to read and understand
		// These are read only wrappers around the classes or objects they represent

		// "Window"
		private InsideWindow _window;
		public InsideWindow Window
		{
			get { return _window; }
			private set { _window = value; }
		}

		public override bool HasObjectLeft (float y)
		{
			// The left edge follows the Hallway side door, so the door state is shared between the
			// two rooms; the cast needs GetRoom to return a Hallway.
			return ((Hallway)AloneGame.Instance.GetRoom("Hallway")).SideDoor.Open;
		}

		#endregion

		/// <summary>
		/// Two room widths right and one room height up, to the right of the Hallway.
		/// </summary>
		public BedroomParents ()
			: base (Room.RoomWidth * 2,-Room.RoomHeight, "BedroomParents")
		{
			HasLeftExit = true;
			HasRightExit = false;

			Window = new InsideWindow();
			Window.X = StartX + PixGame.PixelScale * 25;
			Window.Y = StartY + PixGame.PixelScale * 23;

			Window.DoorEntityYOffset = PixGame.PixelScale * 3;
			
			AddObject(Window);


			Cupboard cupboard = new Cupboard();
			cupboard.X = StartX + PixGame.PixelScale * 50;
			cupboard.Y = FloorBack - cupboard.Height;
			AddObject (cupboard);

			// Put the clock key on the cupboard
			cupboard.ItemInteract (new ClockKey());


			// Some background stuff

			SimpleObject bg;

			// Old dresser
			bg = new SimpleObject ("Dresser");
			bg.X = StartX + PixGame.PixelScale * 70;
			bg.Y = FloorBack - bg.Height;
			AddObject (bg);

			// Tidy mum and dad bed
			bg = new SimpleObject ("BedParents");
			// Placed from the right edge, 10 scaled pixels in, so it follows any change to the
			// room width.
			bg.X = EndX - bg.Width - PixGame.PixelScale * 10;
			bg.Y = FloorMid - bg.Height;
			AddObject (bg);

		}
	}
}
