/*
 * Describes a pickup that falls and bounces while loose in a room and freezes when held by a
 * container. Update applies the floor bounce and clamps the item to the room's movement bounds,
 * but only while Container is null. Drop throws the item out from a carrier with an initial arc,
 * optionally carrying the carrier's momentum. Drop sets the floor to the carrier's feet, then adds
 * the item to the game and plays its sound.
 */
using PixelEngine;

namespace AdventureLib
{
    public class InventoryItem : ItemInteractableEntity
    {
        public float Restitution { get; set; }
        public float BaseGravity { get; set; }

        public ItemContainer Container { get; set; }

        public string Sound { get; set; }

        // bounds
        public float FloorLevel { get; set; }

        public int Size { get; set; }

        public bool IsInteractable { get; protected set; }

        public bool IsItemInteractable { get; protected set; }

        public bool IsNamePlural { get; set; }

        public bool IsDivisible { get; set; }

        public InventoryItem(string imageName) : this()
        {
            PixImage img = Game.GetImage(imageName);
            Animation = new PixAnimation(img, img.Width, img.Height);
            Animation.AddSequence("Default", new int[] { 0 }, 0, false);
        }
        public InventoryItem()
        {
            // Each new item gets a depth 0.001 above the previous one (0.3, 0.301, 0.302 and so
            // on), so overlapping items have a stable draw order.
            Depth = 0.3f + depthOffset;
            depthOffset += 0.001f;

            Restitution = 0.5f;
            // Gravity scales with PixelScale; at scale 1 it is 121.
            BaseGravity = PixGame.PixelScale * 11 * 11;
            Sound = "DefaultItem";
            Size = 1;
            IsInteractable = false;
            IsDivisible = true;
            IsItemInteractable = false;

            // below other stuff
            CollisionPriority = 0.1f;

            SetCollisionGroup("InventoryItem");
        }

        public virtual bool CanPickup()
        {
            return true;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // do horizontal and vertical positions
            Room prevRoom = AdventureGame.Instance.GetContainingRoom(this);
            if (Container == null)
            {
                // vertical collision check
                if (Y + height > FloorLevel)
                {
                    Bounce();
                }

                // horizontal collision check
                if (!Room.HasObjectLeft(BoundingBox.Bottom) && X < Room.StartMoveX)
                {
                    X = Room.StartMoveX;
                    HitWall();
                    prevRoom = null;
                }
                if (!Room.HasObjectRight(BoundingBox.Bottom) && X + Width > Room.EndMoveX)
                {
                    X = Room.EndMoveX - Width;
                    HitWall();
                    prevRoom = null;
                }
            }
            if(prevRoom != null)
                Room = prevRoom;

        }

        protected virtual void HitWall()
        {
            DX = 0f;
        }

        public virtual void Bounce()
        {
            // Example with Restitution 0.5: DY 40 becomes -20 and DX 10 becomes 5. The item is
            // also snapped onto FloorLevel so it does not sink into the floor.
            DX *= Restitution;
            DY = -DY * Restitution;
            Y = FloorLevel - height;
        }

        public virtual void Drop(RoomObject entity, bool useMomentum)
        {
            // set the item to the previous pos
            Room = entity.Room;
            X = entity.X + PixGame.PixelScale * 3;
            Y = entity.Y + PixGame.PixelScale * 3;
            // Starts moving right and upward. Under useMomentum it is flipped left when the
            // carrier is playing "WalkLeft", and the carrier's own DX is added.
            DX = PixGame.PixelScale * 15f;
            DY = PixGame.PixelScale * -20f;

            if (useMomentum)
            {
                if (entity.Animation.CurrentSequence.Name == "WalkLeft")
                    DX = -DX;

                DX += entity.DX;
            }

            Gravity = BaseGravity;

            // stop the item at the base of the entity
            FloorLevel = entity.Y + entity.Height;

            // add the item to the game
            Game.AddObject(this);
            // Uses the Room assigned at the start of this method.
            Game.PlaySound(Sound, Room.Volume);
        }

        private static float depthOffset = 0f;
    }
}
