/*
 * Base for objects that live in a room and have a name. It can build a one-frame animation from an
 * image and skips drawing when off camera.
 */
using PixelEngine;

namespace AdventureLib
{
    public class RoomObject : PixEntity
    {
        public Room Room { get; set; }
        public string Name { get; set; }

        public void InitializeFromSimpleImage(string textureName)
        {
            PixImage img = Game.GetImage(textureName);
            Animation = new PixAnimation(img, img.Width, img.Height);
            Animation.AddSequence("Default", new int[] { 0}, 0f, false);
        }
        public override void Draw()
        {
            // Culls when the bounding box lies wholly outside the camera rectangle; any overlap
            // still draws.
            if (X > AdventureGame.Instance.CameraX + Game.ScreenWidth || BoundingBox.Right < AdventureGame.Instance.CameraX || Y > AdventureGame.Instance.CameraY + Game.ScreenHeight || BoundingBox.Bottom < AdventureGame.Instance.CameraY)
                return;

            base.Draw();
        }
    }
}
