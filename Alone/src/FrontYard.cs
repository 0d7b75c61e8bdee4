/*
 * Builds the yard room one room width left of the origin and fills it with a fence, a side door,
 * the neighbor, plantings, a sprinkler, a dog house and a dog. Pieces along the back fence stand
 * on NextYardGroundLevel, while plantings stand on FloorBack. The sprinkler holds references to
 * both the neighbor and the dog, and the neighbor holds one back to the sprinkler, so these pieces
 * can reach each other. For any y, the room reports an object on its right exactly when its side
 * door is open.
 */
using PixelEngine;
using AdventureLib;

namespace Alone
{
	public class FrontYard:Room
	{
		public SideDoor SideDoor
		{
			get;
			private set;
		}

		public Neighbor Neighbor
		{
			get;
			private set;
		}

		public float NextYardGroundLevel
		{
			get;
			private set;
		}

		public FrontYard():base(-Room.RoomWidth,0,"FrontYard")
		{
			// EndY minus 4 scaled pixels; with a PixelScale of 4, that is 16 screen pixels above
			// EndY.
			NextYardGroundLevel=EndY-PixGame.PixelScale*4;
			HasLeftExit=true;
			HasRightExit=true;

			PlayerSayText="Mr. Peabody is always mowing.\nHe's so annoying!";

			SimpleObject fence=new SimpleObject("FrontFence");
			fence.Depth=0.9f;
			fence.X=this.StartX;
			fence.Y=NextYardGroundLevel-fence.Height;
			AddObject(fence);

			SideDoor=new SideDoor();
			// The right edge sits 3 scaled pixels past EndX, so the door overhangs the room
			// boundary.
			SideDoor.X=this.EndX-SideDoor.Width+PixGame.PixelScale*3;
			SideDoor.Y=this.FloorFront-SideDoor.Height;
			AddObject(SideDoor);

			Neighbor=new Neighbor();
			Neighbor.X=EndX-PixGame.PixelScale*60;
			Neighbor.Y=NextYardGroundLevel-Neighbor.Height;
			AddObject(Neighbor);

			SimpleObject flowerBush=new SimpleObject("FlowerBush");
			flowerBush.X=StartX+PixGame.PixelScale*5;
			flowerBush.Y=FloorBack-flowerBush.Height;
			flowerBush.Depth=0.94f;
			AddObject(flowerBush);

			FloweringTree tree=new FloweringTree();
			tree.X=StartX+PixGame.PixelScale*40;
			tree.Y=FloorBack-tree.Height;
			tree.Depth=0.94f;
			AddObject(tree);

			flowerBush=new SimpleObject("FlowerBush");
			flowerBush.X=StartX+PixGame.PixelScale*60;
			flowerBush.Y=FloorBack-flowerBush.Height;
			flowerBush.Depth=0.94f;
			AddObject(flowerBush);

			Sprinkler sprinkler=new Sprinkler();
			sprinkler.X=StartX+PixGame.PixelScale*90;
			sprinkler.Y=NextYardGroundLevel-sprinkler.Height;
			AddObject(sprinkler);
			// These links can only be made here, after both objects exist, and they require the
			// neighbor to be created first.
			sprinkler.Neighbor=Neighbor;
			Neighbor.Sprinkler=sprinkler;

			SimpleObject dogHouse=new SimpleObject("DogHouse");
			dogHouse.X=StartX+PixGame.PixelScale*95;
			dogHouse.Y=NextYardGroundLevel-dogHouse.Height;
			dogHouse.Depth=0.95f;
			AddObject(dogHouse);

			Dog dog=new Dog();
			// The dog sits 4 scaled pixels in from the dog house's left edge, on the same ground
			// level.
			dog.X=dogHouse.X+PixGame.PixelScale*4;
			dog.Y=NextYardGroundLevel-dog.Height;
			AddObject(dog);
			sprinkler.Dog=dog;
		}

		public override bool HasObjectRight(float y)
		{
			// The y argument is ignored; the answer depends only on the door state.
			if(SideDoor.Open)
				return true;

			return false;
		}
	}
}
