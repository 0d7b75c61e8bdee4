// Stand-in for the maker's PixelEngine (not in the repository): colours,
// images, masks, fonts, random numbers, sounds and the saved state, at their simplest working level.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>A colour with components from 0 to 255, as the game reads them; the float constructor takes 0 to 1.</summary>
    public struct PixColor
    {
        public float R, G, B, A;

        public PixColor(float r, float g, float b, float a) { R = r * 255; G = g * 255; B = b * 255; A = a * 255; }
        public PixColor(int r, int g, int b) : this(r, g, b, 255) { }
        public PixColor(int r, int g, int b, int a) { R = r; G = g; B = b; A = a; }

        public static PixColor Black { get { return new PixColor(0, 0, 0); } }
        public static PixColor White { get { return new PixColor(255, 255, 255); } }
        public static PixColor Yellow { get { return new PixColor(255, 255, 0); } }
        public static PixColor Orange { get { return new PixColor(255, 165, 0); } }
        public static PixColor Transparent { get { return new PixColor(0f, 0f, 0f, 0f); } }

        public Color ToColor()
        {
            return new Color(R * A / (255f * 255f), G * A / (255f * 255f), B * A / (255f * 255f), A / 255f);
        }
    }

    /// <summary>An image loaded from the content folder; Width and Height are screen pixels.</summary>
    public class PixImage
    {
        public string Name { get; private set; }
        public string Path { get; private set; }
        public int ArtWidth { get; private set; }
        public int ArtHeight { get; private set; }
        public int Width { get { return ArtWidth * PixGameBase.PixelScale; } }
        public int Height { get { return ArtHeight * PixGameBase.PixelScale; } }

        public PixImage(string name, string path, int artWidth, int artHeight)
        {
            Name = name;
            Path = path;
            ArtWidth = artWidth;
            ArtHeight = artHeight;
        }

        /// <summary>Reads the size from the PNG header; the pixels are left to the host.</summary>
        public static PixImage Load(string name, string path)
        {
            byte[] header = new byte[24];
            using (var stream = File.OpenRead(path))
            {
                stream.ReadExactly(header, 0, header.Length);
            }
            int width = (header[16] << 24) | (header[17] << 16) | (header[18] << 8) | header[19];
            int height = (header[20] << 24) | (header[21] << 16) | (header[22] << 8) | header[23];
            return new PixImage(name, path, width, height);
        }
    }

    /// <summary>Collision shape of an image: its full rectangle.</summary>
    public class PixMask
    {
        public PixImage Image { get; private set; }

        public PixMask(PixImage image)
        {
            Image = image;
        }
    }

    /// <summary>A font at a size in screen pixels; the host measures and draws it.</summary>
    public class PixFont
    {
        public string Name { get; private set; }
        public float Size { get; private set; }

        /// <summary>Set by the host to measure text exactly; without it a character is 0.55 of the size wide.</summary>
        public static Func<PixFont, string, Vector2> Measurer;

        public PixFont(string name, float size)
        {
            Name = name;
            Size = size;
        }

        public Vector2 MeasureString(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return Vector2.Zero;
            }
            if (Measurer != null)
            {
                return Measurer(this, text);
            }
            string[] lines = text.Split('\n');
            int longest = 0;
            foreach (string line in lines)
            {
                longest = Math.Max(longest, line.Length);
            }
            return new Vector2(longest * Size * 0.55f, lines.Length * Size * 1.2f);
        }
    }

    /// <summary>Random numbers: Next() from 0 to 1, Next(n) from 0 to n - 1.</summary>
    public class PixRandom
    {
        private Random random;

        public PixRandom() : this(new Random()) { }
        public PixRandom(Random random) { this.random = random; }

        public float Next() { return (float)random.NextDouble(); }
        public int Next(int max) { return random.Next(max); }
    }

    /// <summary>Chooses among values with weights.</summary>
    public class RandomBucket<T>
    {
        private PixRandom random;
        private List<T> values = new List<T>();
        private List<float> weights = new List<float>();
        private float total;

        public RandomBucket() : this(null) { }
        public RandomBucket(PixRandom random) { this.random = random; }

        public RandomBucket<T> Add(T value, float weight)
        {
            values.Add(value);
            weights.Add(weight);
            total += weight;
            return this;
        }

        public T Choose()
        {
            float pick = (random ?? PixGameBase.Random).Next() * total;
            for (int i = 0; i < values.Count; i++)
            {
                pick -= weights[i];
                if (pick < 0)
                {
                    return values[i];
                }
            }
            return values[values.Count - 1];
        }
    }

    public static class PixUtil
    {
        public static float Lerp(float from, float to, float amount)
        {
            return from + (to - from) * amount;
        }
    }

    /// <summary>A playing sound. The device is a stand-in: state and volume are kept, nothing is heard.</summary>
    public class PixSoundInstance
    {
        public string Name { get; private set; }
        public bool Looping { get; private set; }
        public float Volume { get; private set; }
        public bool Playing { get; private set; }
        public bool Paused { get; private set; }

        public PixSoundInstance(string name, bool looping, float volume)
        {
            Name = name;
            Looping = looping;
            Volume = volume;
            Playing = true;
        }

        public void SetVolume(float volume) { Volume = volume; }
        public void Pause() { Paused = true; }
        public void Resume() { Paused = false; }
        public void Stop() { Playing = false; Paused = false; }
    }

    /// <summary>Saved values, kept in a file in the user's data folder.</summary>
    public static class PixSaveState
    {
        private static Dictionary<string, string> values;

        /// <summary>The save file; a test may point it elsewhere.</summary>
        public static string FilePath = System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            "Alone", "save.txt");

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    Load();
                }
                return values;
            }
        }

        public static void Load()
        {
            values = new Dictionary<string, string>();
            if (File.Exists(FilePath))
            {
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    int split = line.IndexOf('=');
                    if (split > 0)
                    {
                        values[line.Substring(0, split)] = line.Substring(split + 1);
                    }
                }
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void SetBool(string key, bool value) { Values[key] = value.ToString(); }

        public static void Save()
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(FilePath));
            var lines = new List<string>();
            foreach (var pair in Values)
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            File.WriteAllLines(FilePath, lines);
        }
    }
}
