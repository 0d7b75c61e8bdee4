using Sce.PlayStation.Core;
using AdventureLib;
using PixelEngine;

namespace Alone
{
	//
	// Room: "DiningRoom"
	//
	public class DiningRoom : Room
	{
		#region Properties

		// These are first convenience properties
		// There are provided for code clarity: to make the code easier to read and understand
		// These are read only wrappers around the classes or objects they represent

		// "SideDoor"
		private SideDoor _sideDoor;
		public SideDoor SideDoor
		{
			get { return _sideDoor; }
			private set { _sideDoor = value; }
		}

		// "Clock"
		private GrandfatherClock _clock;
		public GrandfatherClock Clock
		{
			get { return _clock; }
			private set { _clock = value; }
		}

		#endregion

		/// <summary>
		/// Sits two room widths right of the origin, on the ground row at Y 0, so it is the right
		/// neighbour of the room at one room width.
		/// </summary>
		public DiningRoom()
			: base(Room.RoomWidth * 2, 0, "DiningRoom")
		{
			// We can move through this room left and right
			HasLeftExit = true;
			HasRightExit = true;

			Clock = new GrandfatherClock();
			Clock.X = StartX + PixGame.PixelScale * 10;
			Clock.Y = FloorMid - Clock.Height;
			AddObject(Clock);

			DiningTable table = new DiningTable();
			table.X = StartX + PixGame.PixelScale * 35;
			table.Y = FloorMid - table.Height;
			AddObject(table);

			// Put the comic book on the table
			table.AddItem(new ComicBook(), true);


			// Chairs
			SimpleObject chair;
			// Left chair
			chair = new SimpleObject("ChairLeft");
			// The small depth offset keeps each chair in a separate layer from the table, so the
			// two never share the same depth.
			chair.Depth = table.Depth + 0.01f;
			chair.X = table.X - PixGame.PixelScale * 2;
			chair.Y = FloorMid - chair.Height;
			AddObject(chair);

			// Right chair
			chair = new SimpleObject("ChairRight");
			chair.Depth = table.Depth + 0.01f;
			chair.X = table.X + table.Width - PixGame.PixelScale * 4;
			chair.Y = FloorMid - chair.Height;
			AddObject(chair);

			// Center chair
			chair = new SimpleObject("ChairCenter");
			chair.Depth = table.Depth + 0.01f;
			chair.X = table.X + PixGame.PixelScale * 10;
			chair.Y = FloorMid - chair.Height;
			AddObject(chair);

			// Center chair 2
			chair = new SimpleObject("ChairCenter");
			chair.Depth = table.Depth + 0.01f;
			chair.X = table.X + PixGame.PixelScale * 20;
			chair.Y = FloorMid - chair.Height;
			AddObject(chair);


			// Background
			SimpleObject bg;

			// Painting
			bg = new SimpleObject("PaintingSunset");
			bg.X = StartX + PixGame.PixelScale * 45;
			bg.Y = FloorBack - PixGame.PixelScale * 30;
			AddObject(bg);


			// Cupboard
			Cupboard cupboard = new Cupboard();
			cupboard.X = StartX + PixGame.PixelScale * 85;
			cupboard.Y = FloorMid - cupboard.Height;
			AddObject(cupboard);
			// Put the vase on the cupboard
			cupboard.ItemInteract(new Vase());

			// Entities

			// Side door
			SideDoor = new SideDoor();
			// Adding one pixel scale lets the door overhang the room's right edge by a single
			// scaled pixel.
			SideDoor.X = EndX - SideDoor.Width + PixGame.PixelScale;
			SideDoor.Y = FloorFront - SideDoor.Height;
			AddObject(SideDoor);
		}

		public override bool HasObjectRight(float y)
		{
			// The right edge blocks movement only while this side door is open; the Kitchen reads
			// its own door the same way from the other side.
			return SideDoor.Open;
		}

		public override bool HasObjectLeft(float y)
		{
			// The left edge takes its state from the Kitchen's side door, so one door decides the
			// crossing from both rooms. GetRoom must return a Kitchen here, or the cast throws.
			return ((Kitchen)AloneGame.Instance.GetRoom("Kitchen")).SideDoor.Open;
		}
	}
}
