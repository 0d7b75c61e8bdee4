/*
 * A street room two room widths left of the origin, with only a right exit, a start position
 * shifted 60 scaled pixels and a line for the player.
 */
using PixelEngine;
using AdventureLib;

namespace Alone
{
	public class FrontStreet:Room
	{
		public FrontStreet():base(-Room.RoomWidth*2,0,"FrontStreet")
		{
			HasLeftExit=false;
			HasRightExit=true;
			StartMoveX+=PixGame.PixelScale*60;

			PlayerSayText="Finally home...\nI need some peace and quiet.";

		}
	}
}
