// Stand-in for the maker's PixelEngine: particle systems and particle types.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public class PixParticle
    {
        public PixParticleType Type;
        public float X, Y, DX, DY, Depth, Age, Life, StartX;
        public int Frame;
        public PixColor Color;
        public float Alpha { get { return Type.Fade ? Math.Max(0, 1 - Age / Life) : 1; } }
    }

    /// <summary>How particles of one kind start and move.</summary>
    public class PixParticleType
    {
        public int[] Frames { get; set; } = new int[] { 0 };
        public float Duration { get; set; } = 1;
        public float DurationRand { get; set; }
        public bool Fade { get; set; }

        public virtual void Init(PixParticle particle)
        {
            particle.Life = Duration + (PixGameBase.Random.Next() * 2 - 1) * DurationRand;
            particle.Frame = Frames[PixGameBase.Random.Next(Frames.Length)];
        }

        public virtual void Update(PixParticle particle, float secondsElapsed)
        {
            particle.X += particle.DX * secondsElapsed;
            particle.Y += particle.DY * secondsElapsed;
        }
    }

    /// <summary>Thrown with a speed and spread, then pulled by gravity.</summary>
    public class SimplePhysicsParticle : PixParticleType
    {
        public float DX { get; set; }
        public float DY { get; set; }
        public float VelocityRand { get; set; }
        public float Gravity { get; set; }
        /// <summary>The floor line where particles come to rest.</summary>
        public float BaseY { get; set; } = float.MaxValue;

        public override void Init(PixParticle particle)
        {
            base.Init(particle);
            particle.DX = DX + (PixGameBase.Random.Next() * 2 - 1) * VelocityRand;
            particle.DY = DY + (PixGameBase.Random.Next() * 2 - 1) * VelocityRand;
        }

        public override void Update(PixParticle particle, float secondsElapsed)
        {
            particle.DY += Gravity * secondsElapsed;
            base.Update(particle, secondsElapsed);
            if (particle.Y > BaseY)
            {
                particle.Y = BaseY;
                particle.DX = particle.DY = 0;
            }
        }
    }

    /// <summary>Drifts down to BaseY while swaying from side to side.</summary>
    public class DriftParticle : PixParticleType
    {
        public float DriftDX { get; set; }
        public float DriftDY { get; set; }
        public float DriftDelta { get; set; }
        public float BaseY { get; set; }

        public override void Init(PixParticle particle)
        {
            base.Init(particle);
            particle.StartX = particle.X;
            particle.DY = DriftDY;
        }

        public override void Update(PixParticle particle, float secondsElapsed)
        {
            particle.DX = DriftDX * (float)Math.Sin(particle.Age * DriftDelta * Math.PI / 180);
            base.Update(particle, secondsElapsed);
            if (particle.Y > BaseY)
            {
                particle.Y = BaseY;
                particle.DX = particle.DY = 0;
            }
        }
    }

    /// <summary>Particles drawn as frames of an image.</summary>
    public class PixParticleSystem
    {
        private Dictionary<string, PixParticleType> types = new Dictionary<string, PixParticleType>();
        private PixImage image;
        private int frameWidth, frameHeight, maxParticles;

        public List<PixParticle> Particles { get; private set; } = new List<PixParticle>();

        public PixParticleSystem(PixImage image, int frameWidth, int frameHeight, int maxParticles)
        {
            this.image = image;
            this.frameWidth = frameWidth;
            this.frameHeight = frameHeight;
            this.maxParticles = maxParticles;
        }

        public void AddParticleType(string name, PixParticleType type)
        {
            types[name] = type;
        }

        public void Emit(string name, float x, float y, float depth)
        {
            Emit(name, x, y, depth, PixColor.White);
        }

        /// <summary>When full, the oldest particle makes room.</summary>
        public void Emit(string name, float x, float y, float depth, PixColor color)
        {
            if (Particles.Count >= maxParticles)
            {
                Particles.RemoveAt(0);
            }
            var particle = new PixParticle { Type = types[name], X = x, Y = y, Depth = depth, Color = color };
            particle.Type.Init(particle);
            Particles.Add(particle);
        }

        public void Update(float secondsElapsed)
        {
            foreach (var particle in Particles)
            {
                particle.Age += secondsElapsed;
                particle.Type.Update(particle, secondsElapsed);
            }
            Particles.RemoveAll(p => p.Age >= p.Life);
        }

        public void Draw()
        {
            foreach (var particle in Particles)
            {
                DrawParticle(particle);
            }
        }

        protected virtual void DrawParticle(PixParticle particle)
        {
            int artWidth = Math.Max(1, frameWidth / PixGameBase.PixelScale), artHeight = Math.Max(1, frameHeight / PixGameBase.PixelScale);
            var color = particle.Color;
            color.A *= particle.Alpha;
            PixGame.Instance.Scene.DrawImage(image, new Rectangle(particle.Frame * artWidth, 0, artWidth, artHeight),
                particle.X, particle.Y, PixGameBase.PixelScale, color, particle.Depth, false);
        }
    }

    /// <summary>Particles that are single art pixels of their colour.</summary>
    public class PixelParticleSystem : PixParticleSystem
    {
        private int pixelSize;

        public PixelParticleSystem(int pixelSize, int maxParticles)
            : base(PixGame.Instance.SingleWhitePixelImage, pixelSize, pixelSize, maxParticles)
        {
            this.pixelSize = pixelSize;
        }

        protected override void DrawParticle(PixParticle particle)
        {
            var color = particle.Color;
            color.A *= particle.Alpha;
            PixGame.Instance.Scene.DrawImage(PixGame.Instance.SingleWhitePixelImage, new Rectangle(0, 0, 1, 1),
                particle.X, particle.Y, pixelSize, color, particle.Depth, false);
        }
    }
}
