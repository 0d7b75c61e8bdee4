// Stand-in for the maker's PixelEngine: scene objects, drawables, entities with physics and
// collision groups, animations, text, and the scene that collects what is drawn.
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>Anything that lives in the game: updated and drawn each frame while added.</summary>
    public class PixObject
    {
        public PixScene Scene { get; private set; }
        public PixGame Game { get { return PixGame.Instance; } }
        public static int PixelScale { get { return PixGameBase.PixelScale; } }
        public virtual float Depth { get; set; } = 0.5f;

        public virtual void SetScene(PixScene scene) { Scene = scene; }
        public virtual void AddedToGame() { }
        public virtual void RemovedFromGame() { }
        public virtual void Update(float secondsElapsed) { }
        public virtual void Draw() { }
    }

    /// <summary>An image at a position. Scale counts art pixels: Scale = PixelScale is natural size.</summary>
    public class PixDrawable : PixObject
    {
        public float X { get; set; }
        public float Y { get; set; }
        public virtual PixImage Image { get; set; }
        public float Scale { get; set; } = PixGameBase.PixelScale;
        public PixColor Color { get; set; } = PixColor.White;
        public bool Visible { get; set; } = true;
        /// <summary>Drawn in screen coordinates, ignoring the camera.</summary>
        public bool DrawAbsolute { get; set; }

        public virtual float Width { get { return Image == null ? 0 : Image.ArtWidth * Scale; } }
        public virtual float Height { get { return Image == null ? 0 : Image.ArtHeight * Scale; } }

        public override void Draw()
        {
            if (Visible && Image != null && Scene != null)
            {
                Scene.DrawImage(Image, new Rectangle(0, 0, Image.ArtWidth, Image.ArtHeight), X, Y, Scale, Color, Depth, DrawAbsolute);
            }
        }
    }

    /// <summary>A rectangle in game pixels.</summary>
    public struct PixRectangle
    {
        public float X, Y, Width, Height;

        public PixRectangle(float x, float y, float width, float height) { X = x; Y = y; Width = width; Height = height; }

        public float Left { get { return X; } }
        public float Top { get { return Y; } }
        public float Right { get { return X + Width; } }
        public float Bottom { get { return Y + Height; } }

        public bool Intersects(PixRectangle other)
        {
            return Left < other.Right && other.Left < Right && Top < other.Bottom && other.Top < Bottom;
        }
    }

    /// <summary>An animated object that moves with speed and gravity and collides by group.</summary>
    public class PixEntity : PixDrawable
    {
        private PixAnimation animation;

        public float DX { get; set; }
        public float DY { get; set; }
        public float Gravity { get; set; }
        public PixMask Mask { get; set; }
        public string CollisionGroup { get; private set; }
        public float CollisionPriority { get; set; } = 1f;
        public bool CollisionEnabled { get; set; } = true;

        public PixAnimation Animation
        {
            get { return animation; }
            set
            {
                animation = value;
                if (animation != null && Image == null)
                {
                    Image = animation.SpriteSheetImage;
                }
            }
        }

        public override float Width
        {
            get { return animation != null ? animation.FrameArtWidth * Scale : base.Width; }
        }

        public override float Height
        {
            get { return animation != null ? animation.FrameArtHeight * Scale : base.Height; }
        }

        protected float width { get { return Width; } }
        protected float height { get { return Height; } }

        public float MidX { get { return X + Width / 2; } }
        public float MidY { get { return Y + Height / 2; } }

        public PixRectangle BoundingBox { get { return new PixRectangle(X, Y, Width, Height); } }

        public void SetCollisionGroup(string group) { CollisionGroup = group; }

        /// <summary>The distance between the two mid points.</summary>
        public float GetDistance(PixEntity other)
        {
            return Vector2.Distance(new Vector2(MidX, MidY), new Vector2(other.MidX, other.MidY));
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            DY += Gravity * secondsElapsed;
            X += DX * secondsElapsed;
            Y += DY * secondsElapsed;
            if (animation != null)
            {
                animation.Update(secondsElapsed);
            }
        }

        public override void Draw()
        {
            if (animation == null)
            {
                base.Draw();
                return;
            }
            if (Visible && Scene != null && animation.SpriteSheetImage != null)
            {
                Scene.DrawImage(animation.SpriteSheetImage, animation.FrameSource, X, Y, Scale, Color, Depth, DrawAbsolute);
            }
        }
    }

    /// <summary>One named run of frames.</summary>
    public class PixAnimationSequence
    {
        public string Name { get; set; }
        public int[] Frames { get; set; }
        /// <summary>Frames a second.</summary>
        public float AnimationSpeed { get; set; }
        public bool Loop { get; set; }
        /// <summary>Called each time a frame of the sequence is reached.</summary>
        public Action FrameCallback { get; set; }
    }

    /// <summary>Frames cut from a sprite sheet laid out left to right; frame sizes are screen pixels.</summary>
    public class PixAnimation
    {
        private Dictionary<string, PixAnimationSequence> sequences = new Dictionary<string, PixAnimationSequence>();
        private float frameTime;

        public PixImage SpriteSheetImage { get; set; }
        public int FrameWidth { get; private set; }
        public int FrameHeight { get; private set; }
        public int FrameArtWidth { get { return Math.Max(1, FrameWidth / PixGameBase.PixelScale); } }
        public int FrameArtHeight { get { return Math.Max(1, FrameHeight / PixGameBase.PixelScale); } }
        public PixAnimationSequence CurrentSequence { get; private set; }
        /// <summary>The position within the current sequence.</summary>
        public int CurrentFrame { get; private set; }
        public bool Finished { get; private set; }

        public PixAnimation(PixImage spriteSheet, int frameWidth, int frameHeight)
        {
            SpriteSheetImage = spriteSheet;
            FrameWidth = frameWidth;
            FrameHeight = frameHeight;
        }

        public void AddSequence(string name, int[] frames, float speed = 0f, bool loop = false, Action frameCallback = null)
        {
            sequences[name] = new PixAnimationSequence { Name = name, Frames = frames, AnimationSpeed = speed, Loop = loop, FrameCallback = frameCallback };
            if (CurrentSequence == null)
            {
                CurrentSequence = sequences[name];
            }
        }

        public void PlaySequence(string name)
        {
            PlaySequence(name, 0, false);
        }

        /// <summary>Playing the sequence already playing goes on with it unless restart is set.</summary>
        public void PlaySequence(string name, int frame, bool restart)
        {
            var sequence = sequences[name];
            if (sequence == CurrentSequence && !restart)
            {
                return;
            }
            CurrentSequence = sequence;
            SetFrame(frame);
        }

        public void SetFrame(int frame)
        {
            CurrentFrame = Math.Max(0, Math.Min(frame, CurrentSequence.Frames.Length - 1));
            frameTime = 0;
            Finished = false;
        }

        public void Update(float secondsElapsed)
        {
            var sequence = CurrentSequence;
            if (sequence == null || sequence.AnimationSpeed <= 0 || Finished)
            {
                return;
            }
            frameTime += secondsElapsed * sequence.AnimationSpeed;
            while (frameTime >= 1 && !Finished)
            {
                frameTime -= 1;
                if (CurrentFrame + 1 < sequence.Frames.Length)
                {
                    CurrentFrame++;
                }
                else if (sequence.Loop)
                {
                    CurrentFrame = 0;
                }
                else
                {
                    Finished = true;
                    break;
                }
                if (sequence.FrameCallback != null)
                {
                    sequence.FrameCallback();
                }
            }
        }

        /// <summary>The current frame's rectangle in the sheet, in art pixels.</summary>
        public Rectangle FrameSource
        {
            get
            {
                int index = CurrentSequence == null ? 0 : CurrentSequence.Frames[CurrentFrame];
                return new Rectangle(index * FrameArtWidth, 0, FrameArtWidth, FrameArtHeight);
            }
        }
    }

    /// <summary>Text drawn with a font; Width and Height are its measured size in screen pixels.</summary>
    public class PixText : PixDrawable
    {
        private StringBuilder text = new StringBuilder();
        private PixFont font;

        public PixFont Font
        {
            get { return font ?? PixGame.Instance.DefaultFont; }
            set { font = value; }
        }

        public string Text
        {
            get { return text.ToString(); }
            set { text.Clear(); text.Append(value); }
        }

        public void Append(string value) { text.Append(value); }
        public void Append(char value) { text.Append(value); }
        public void Clear() { text.Clear(); }

        public override float Width { get { return Font.MeasureString(Text).X; } }
        public override float Height { get { return Font.MeasureString(Text).Y; } }

        public override void Draw()
        {
            if (Visible && Scene != null && text.Length > 0)
            {
                Scene.DrawText(Font, Text, X, Y, Color, Depth, DrawAbsolute);
            }
        }
    }

    /// <summary>One thing to draw this frame, in screen pixels.</summary>
    public class PixDrawCommand
    {
        public PixImage Image;
        public Rectangle Source;
        public Rectangle Destination;
        public PixFont Font;
        public string Text;
        public Vector2 Position;
        public PixColor Color;
        public float Depth;
    }

    /// <summary>The objects of the game, their collisions, and what they draw each frame.</summary>
    public class PixScene
    {
        public List<PixObject> Objects { get; private set; } = new List<PixObject>();
        public List<PixDrawCommand> DrawCommands { get; private set; } = new List<PixDrawCommand>();

        public void AddObject(PixObject obj)
        {
            PixGame.Instance.AddObject(obj);
        }

        public PixEntity CheckCollision(PixEntity entity, string group)
        {
            PixEntity found = null;
            foreach (var other in Colliding(entity, group))
            {
                if (found == null || other.CollisionPriority > found.CollisionPriority
                    || (other.CollisionPriority == found.CollisionPriority && Distance(entity, other) < Distance(entity, found)))
                {
                    found = other;
                }
            }
            return found;
        }

        public PixEntity CheckClosestCollision(PixEntity entity, string group)
        {
            PixEntity found = null;
            foreach (var other in Colliding(entity, group))
            {
                if (found == null || Distance(entity, other) < Distance(entity, found))
                {
                    found = other;
                }
            }
            return found;
        }

        private IEnumerable<PixEntity> Colliding(PixEntity entity, string group)
        {
            var box = entity.BoundingBox;
            foreach (var obj in Objects)
            {
                var other = obj as PixEntity;
                if (other != null && other != entity && other.CollisionEnabled && other.CollisionGroup == group && box.Intersects(other.BoundingBox))
                {
                    yield return other;
                }
            }
        }

        private static float Distance(PixEntity a, PixEntity b)
        {
            return Math.Abs(a.MidX - b.MidX) + Math.Abs(a.MidY - b.MidY);
        }

        public void DrawImage(PixImage image, Rectangle source, float x, float y, float scale, PixColor color, float depth, bool absolute)
        {
            if (!absolute)
            {
                x -= PixGame.Instance.CameraX;
                y -= PixGame.Instance.CameraY;
            }
            DrawCommands.Add(new PixDrawCommand
            {
                Image = image,
                Source = source,
                Destination = new Rectangle((int)Math.Round(x), (int)Math.Round(y), (int)(source.Width * scale), (int)(source.Height * scale)),
                Color = color,
                Depth = depth
            });
        }

        public void DrawImageAbsolute(PixImage image, float depth, ref Rectangle destination, PixColor color)
        {
            DrawCommands.Add(new PixDrawCommand
            {
                Image = image,
                Source = new Rectangle(0, 0, image.ArtWidth, image.ArtHeight),
                Destination = destination,
                Color = color,
                Depth = depth
            });
        }

        public void DrawText(PixFont font, string text, float x, float y, PixColor color, float depth, bool absolute)
        {
            if (!absolute)
            {
                x -= PixGame.Instance.CameraX;
                y -= PixGame.Instance.CameraY;
            }
            DrawCommands.Add(new PixDrawCommand { Font = font, Text = text, Position = new Vector2(x, y), Color = color, Depth = depth });
        }
    }
}
