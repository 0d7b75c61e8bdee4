using Sce.PlayStation.Core;
using AdventureLib;
using PixelEngine;

namespace Alone
{
	//
	// Room: "Hallway"
	//
	// The stairs down into the kitchen
	//
	public class Hallway : Room
	{
		#region Properties

		// These are first convenience properties
		// There are provided for code clarity: to make the code easier to read and understand
		// These are read only wrappers around the classes or objects they represent

		// "StairsDown"
		private Door _stairs; // Leads to KitchenStairs
		public Door StairsDown
		{
			get { return _stairs; }
			private set { _stairs = value; }
		}

		// "BrotherDoor"
		private Door _door; // Leads to BedroomBrother
		public Door BrotherDoor
		{
			get { return _door; }
			private set { _door = value; }
		}

		// "SideDoor"
		private SideDoor _sideDoor; // Leads to BedroomParents
		public SideDoor SideDoor
		{
			get { return _sideDoor; }
			private set { _sideDoor = value; }
		}

		// "Lamp"
		private Lamp _lamp;
		public Lamp Lamp
		{
			get { return _lamp; }
			private set { _lamp = value; }
		}

		// "AtticFloor"
		private float _atticFloor;
		public float AtticFloor
		{
			get { return _atticFloor; }
			private set { _atticFloor = value; }
		}

		// Can only move from left of screen if lamp is on
		// Can only move from right of screen below Attic
		public override bool HasLeftExit
		{
			get {
				// Above the attic floor the left edge opens only once the lamp has lit the
				// darkness; below it the edge is always open.
				return lit || AloneGame.Instance.Player.Y > AtticFloor;
			}
		}
		public override bool HasRightExit
		{
			get {
				// The right exit needs the player below the attic and the side door openable from
				// the left. The constructor sets OpenableFromLeft to false, so this stays closed
				// until something else sets it.
				return AloneGame.Instance.Player.Y > AtticFloor &&
					SideDoor.OpenableFromLeft;
			}
		}

		public override bool HasObjectRight (float y)
		{
			// Only the lower floor meets the side door; in the attic band the right edge is never
			// blocked.
			return y > AtticFloor && SideDoor.Open;
		}

		#endregion
			
		SimpleObject darkImage;
		bool lit = false;

		Trapdoor trapdoor;

		public Hallway ()
			: base (Room.RoomWidth, -Room.RoomHeight, "Hallway")
		{
			// These assignments are kept, but the overridden getters compute the exits live, so
			// the values passed here never decide movement.
			HasLeftExit = false;
			HasRightExit = false;

			// Y values at or above this line count as the attic; below it is the hallway floor.
			AtticFloor = StartY + PixGame.PixelScale * 18;

			// The combined dark image
			darkImage = new SimpleObject ("AtticDarkness");
			// The darkness starts one room width to the left, so a single image covers this room
			// and its left neighbour.
			darkImage.X = StartX - Room.RoomWidth;
			darkImage.Y = StartY - PixGame.PixelScale * 8;
			darkImage.Depth = 0.05f;
			darkImage.Scale = PixGame.PixelScale;
			AddObject (darkImage);

			// Entities

			StairsDown = new StairsDown();
			StairsDown.X = StartX + PixGame.PixelScale * 25;
			StairsDown.Y = FloorBack - StairsDown.Height;
			AddObject (StairsDown);

			BrotherDoor = new Door ();
			BrotherDoor.X = StartX + PixGame.PixelScale * 45;
			// Takes its Y from the stairs' height, not the door's own, so the door's top lines up
			// with the stairs.
			BrotherDoor.Y = FloorBack - StairsDown.Height;
			BrotherDoor.InstantTransport = true; // Instant transport for creepier effect
			AddObject (BrotherDoor);

			KittyBed bed = new KittyBed ();
			bed.X = StartX + PixGame.PixelScale * 80;
			bed.Y = FloorMid - bed.Height;
			AddObject (bed);

			SideDoor = new SideDoor ();
			SideDoor.X = EndX - SideDoor.Width + PixGame.PixelScale;
			SideDoor.Y = FloorFront - SideDoor.Height;
			SideDoor.OpenableFromLeft = false;
			AddObject (SideDoor);

			trapdoor = new Trapdoor();
			trapdoor.X = StartX + PixGame.PixelScale * 106;
			trapdoor.Y = StartY + PixGame.PixelScale * 8;
			AddObject(trapdoor);

			EndTable frontTable = new EndTable();
			frontTable.X = StartX + PixGame.PixelScale * 5;
			frontTable.Y = StartY + PixGame.PixelScale * 11;
			AddObject(frontTable);

			// Put the screwdriver on the table
			frontTable.ItemInteract(new Screwdriver());

			Lamp = new Lamp();
			// The lamp is not added to this room; SwitchLamp checks where it actually is whenever
			// it is switched.
			Lamp.SwitchAction = SwitchLamp;
		}

		public override bool HasObjectLeft (float y)
		{
			// If above the attic, go back through the light
			if (y <= AtticFloor)
				return lit;
			else
			{
				// Below the attic, go back to the bedroom
				return  ((Bedroom)AloneGame.Instance.GetRoom("Bedroom")).SideDoor.Open;
			}
		}

		private void SwitchLamp(bool on)
		{
			PixGame.Instance.PlaySound("Click",Lamp.Room.Volume);
			// The switch only lights the attic when the lamp is in this room and raised above
			// FloorBack by more than 30 scaled pixels. Anywhere else it just clicks.
			if (Lamp.Room == this && Lamp.Y < FloorBack - PixGame.PixelScale * 30)
			{
				if (on)
				{
					// Fully transparent hides the darkness. Opaque white on the next branch shows
					// the image with its own colours again.
					darkImage.Color = new PixColor(0,0,0,0);
					lit = true;
				}
				else
				{
					darkImage.Color = new PixColor(255,255,255,255);
					lit = false;
				}
			}
		}

		public bool CanExtendLadder(Ladder ladder)
		{
			// The ladder fits only if it lies inside the trapdoor horizontally: its left edge
			// right of the trapdoor's left, its right edge left of the trapdoor's right.
			return ladder.X > trapdoor.X &&
				ladder.BoundingBox.Right < trapdoor.BoundingBox.Right;
		}

		public void OpenTrapdoor()
		{
			trapdoor.Animation.PlaySequence("Open");
			// Can see the kitchen through the darkness now
			darkImage.Image = PixGame.Instance.GetImage("AtticDarknessOpen");
		}

		public override void Start ()
		{
			base.Start ();
		}

		public override void Stop ()
		{
			base.Stop ();
		}

		public override void Update (float secondsElapsed)
		{
			base.Update (secondsElapsed);
			// You can't go into the darkness
			// Display a message
			if (HasLeftExit == false && AloneGame.Instance.Player.Room == this &&
				AloneGame.Instance.Player.X < StartX + PixGame.PixelScale * 4)
			{
				// This runs on every frame while the player stands within 4 scaled pixels of the
				// dark left edge.
				AloneGame.Instance.Player.SayText("Dark...\nToo scary!", 1f);
			}
		}
	}
}
