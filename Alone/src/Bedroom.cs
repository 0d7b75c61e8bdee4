using Sce.PlayStation.Core;
using AdventureLib;
using PixelEngine;

namespace Alone
{
	//
	// Room: "Bedroom"
	//
	// The bedroom in the attic, with the kittens
	//
	public class Bedroom : Room
	{
		/// <summary>
		/// Makes sure the kitten line is spoken only once per game.
		/// </summary>
		bool saidText;

		#region Properties
		
		// These are first convenience properties
		// There are provided for code clarity: to make the code easier to read and understand
		// These are read only wrappers around the classes or objects they represent

		// "SideDoor"
		private SideDoor _sideDoor; // Leads to Hallway
		public SideDoor SideDoor
		{
			get { return _sideDoor; }
			private set { _sideDoor = value; }
		}

		// "AtticFloor"
		private float _atticFloor;
		public float AtticFloor
		{
			get { return _atticFloor; }
			private set { _atticFloor = value; }
		}

		#endregion

		public Bedroom ()
		: base (0, -Room.RoomHeight, "Bedroom")
		{
			HasLeftExit = false;
			HasRightExit = true;

			// Uses the same 18-scaled-pixel offset as the Hallway, so the attic line matches
			// across the two rooms.
			AtticFloor = StartY + PixGame.PixelScale * 18;


			// Chair
			Chair chair = new Chair();
			chair.X = StartX + PixGame.PixelScale * 30;
			chair.Y = AtticFloor - chair.Height;
			AddObject(chair);


			// Put the yarn on the chair
			chair.ItemInteract (new Yarn());


			// Old crates
			SimpleObject crates = new SimpleObject("Crates");
			crates.X = StartX + PixGame.PixelScale * 60;
			crates.Y = AtticFloor - crates.Height;
			AddObject(crates);

			// Bed
			Bed bed = new Bed();
			bed.X = StartX + PixGame.PixelScale * 10;
			bed.Y = FloorMid - bed.Height;
			AddObject(bed);


			// Background

			// Paintings
			SimpleObject paints;

			// Girl with balloon
			paints = new SimpleObject("PaintingGirlBedroom");
			paints.X = StartX + PixGame.PixelScale * 45;
			paints.Y = FloorBack - PixGame.PixelScale * 20;
			AddObject(paints);

			// "Dresser" (not actually)
			paints = new SimpleObject ("Dresser");
			paints.X = StartX + PixGame.PixelScale * 75;
			paints.Y = FloorBack - paints.Height;
			AddObject (paints);

			// Entities

			// Door from side
			SideDoor = new SideDoor();
			SideDoor.X = EndX - SideDoor.Width + PixGame.PixelScale;
			SideDoor.Y = FloorFront - SideDoor.Height;
			AddObject(SideDoor);
				
			// Create the pets
			for ( int i = 0; i < 3; i++ )
			{
				Kitten kitten = new Kitten ();
				kitten.X = StartX + PixGame.PixelScale * 20;
				kitten.Y = FloorMid - kitten.Height;

				AddObject (kitten);

				// Register the pets with the game
				AloneGame.Instance.Kittens.Add (kitten);
			}
		}

		public override bool HasObjectRight (float y)
		{
			// In the attic band the right edge is always open toward the Hallway attic; on the
			// lower floor it opens only with the side door.
			return (y < AtticFloor ||
				SideDoor.Open);
		}

		public override void Start ()
		{
			base.Start ();

			// Start runs for this room even when the player is elsewhere, so only the player's own
			// room gets the greeting or the muting.
			if (AdventureGame.Instance.Player.Room == this)
			{
				// If you enter from upstairs, don't say anything
				if (AloneGame.Instance.Player.BoundingBox.Bottom <
					FloorBack)
				{
					// Mute slightly too
					Volume = 0.2f;
					// Coming in from above counts as a first start again, and the greeting is
					// skipped.
					firstStart = true;
				}
				else if (!saidText)
				{
					AloneGame.Instance.Player.SayText ("I don't want kittens right now.\nI just want peace and quiet...", 4f);
					saidText = true;
				}
			}
		}

		public override void Stop ()
		{
			base.Stop ();
		}
	}
}
