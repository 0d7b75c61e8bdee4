/*
 * Builds a room two widths right of and one height below the origin, holding detergent, a furnace,
 * a washer, a dryer and a side door at the right end. The floor is set 19 scaled pixels above
 * StartY. For any y, the room reports an object on its right exactly when the side door is open.
 */
using PixelEngine;
using AdventureLib;

namespace Alone
{
	public class LaundryRoom:Room
	{
		public SideDoor SideDoor
		{
			get;
			private set;
		}

		public override bool HasObjectRight(float y)
		{
			if(SideDoor.Open)
				return true;

			return false;
		}

		public LaundryRoom():base(Room.RoomWidth*2,Room.RoomHeight,"LaundryRoom")
		{
			HasLeftExit=false;
			HasRightExit=true;

			Floor=StartY-PixGame.PixelScale*19;

			Detergent detergent=new Detergent();
			detergent.X=StartX+PixGame.PixelScale*5;
			detergent.Y=FloorMid-detergent.Height;
			// Besides being placed on FloorMid, the detergent is also given it as its own floor
			// level.
			detergent.FloorLevel=FloorMid;
			AddObject(detergent);

			Furnace furnace=new Furnace();
			furnace.X=StartX+PixGame.PixelScale*20;
			furnace.Y=FloorFront-furnace.Height;
			AddObject(furnace);

			WashingMachine washer=new WashingMachine();
			washer.X=StartX+PixGame.PixelScale*60;
			washer.Y=FloorMid-washer.Height;
			AddObject(washer);

			ClothesDryer dryer=new ClothesDryer();
			dryer.X=StartX+PixGame.PixelScale*85;
			dryer.Y=FloorMid-dryer.Height;
			AddObject(dryer);

			SideDoor=new SideDoor();
			SideDoor.X=EndX-SideDoor.Width+PixGame.PixelScale*1;
			SideDoor.Y=FloorFront-SideDoor.Height;
			AddObject(SideDoor);
		}
	}
}
