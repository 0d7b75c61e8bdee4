using Sce.PlayStation.Core;
using AdventureLib;
using PixelEngine;

namespace Alone
{
	//
	// Room: "BedroomBrother"
	//
	// The bedroom where your brother sleeps
	//
	public class BedroomBrother : Room
	{
		#region Properties

		// These are first convenience properties
		// There are provided for code clarity: to make the code easier to read and understand
		// These are read only wrappers around the classes or objects they represent

		// "Door", or "BrotherDoor"
		private Door _door; // Leads to Hallway
		public Door Door
		{
			get { return _door; }
			private set { _door = value; }
		}

		// "Brother"
		private Brother _brother;
		public Brother Brother
		{
			get { return _brother; }
			private set { _brother = value; }
		}

		// "BrotherBed" - the bed with the animation
		private BrotherBed _brotherBed;
		public BrotherBed BrotherBed
			{
				get { return _brotherBed; }
				private set { _brotherBed = value; }
			}

		#endregion

		/// <summary>
		/// The -10000 Y offset puts this room far from the house grid, so it is reachable only by
		/// door transport.
		/// </summary>
		public BedroomBrother ()
			: base (-Room.RoomWidth, -10000 - Room.RoomHeight, "BedroomBrother")
		{
			HasLeftExit = false;
			HasRightExit = false;

			SideWindow window = new SideWindow ();
			// The window hangs out past the left edge, showing only 3 scaled pixels inside the
			// room.
			window.X = StartX - window.Width + PixGame.PixelScale * 3;
			window.Y = FloorBack - window.Height - PixGame.PixelScale * 2;
			AddObject (window);
			
			Door = new Door ();
			Door.X = EndX - PixGame.PixelScale * 40 - Door.Width;
			Door.Y = FloorBack - Door.Height;

			// Matches the Hallway's BrotherDoor, so moving both ways is instant.
			Door.InstantTransport = true;

			AddObject (Door);
				
			BrotherBed = new BrotherBed();
			BrotherBed.X = StartX + PixGame.PixelScale * 10;
			BrotherBed.Y = FloorMid - BrotherBed.Height;
			AddObject (BrotherBed);



			// Entities
				
			SimpleObject bg = new SimpleObject ("KungFuPoster");
			bg.X = StartX + PixGame.PixelScale * 35;
			bg.Y = StartY + PixGame.PixelScale * 24;
			AddObject (bg);
				
			Pyjamas pyjamas = new Pyjamas ();
			pyjamas.X = StartX + PixGame.PixelScale * 30;
			pyjamas.Y = FloorMid - pyjamas.Height;
			AddObject (pyjamas);

			Cupboard cupboard = new Cupboard();
			cupboard.X = StartX + PixGame.PixelScale * 100;
			cupboard.Y = FloorBack - cupboard.Height;
			AddObject (cupboard);

			cupboard.ItemInteract (new RCCarAsItem ());

			// The brother is added last, after the furniture, so he is the last object added to
			// the room.
			Brother = new Brother();
			Brother.X = StartX + PixGame.PixelScale * 40;
			Brother.Y = FloorMid - Brother.Height;
			AddObject (Brother);

		}

		public override void Start ()
		{
			base.Start ();

			// On the first visit, activate the brother
			if (firstStart == true)
			{
				Brother.Activate ();
			}

			// When sleeping, correct the bed
			if (Brother.InBed)
			{
				// Checking first stops the asleep animation from restarting on every visit.
				if (BrotherBed.Animation.CurrentSequence.Name != "BrotherAsleep")
				{
					BrotherBed.Animation.PlaySequence ("BrotherAsleep");
				}
			}
		}
	}
}
