// Stands in for the Unity engine, which no registry serves: only what src/ and example/ call.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random();

        /// <summary>
        /// The same seed draws the same numbers again.
        /// </summary>
        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>
        /// From min up to max, max left out.
        /// </summary>
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }

        /// <summary>
        /// From min to max, both ends in.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)(generator.Next() / (double)(int.MaxValue - 1));
        }
    }

    public static class Mathf
    {
        public static int Max(int a, int b)
        {
            return Math.Max(a, b);
        }

        public static float Max(float a, float b)
        {
            return Math.Max(a, b);
        }

        public static float Min(float a, float b)
        {
            return Math.Min(a, b);
        }

        public static float Ceil(float f)
        {
            return (float)Math.Ceiling(f);
        }
    }

    public static class Time
    {
        private static float frameTime;

        /// <summary>
        /// Seconds since the last frame, set by the player before each frame.
        /// </summary>
        public static float deltaTime
        {
            get
            {
                return frameTime;
            }
            set
            {
                frameTime = value;
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public struct Color
    {
        private float r;
        private float g;
        private float b;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }

        public static Color red
        {
            get
            {
                return new Color(1, 0, 0);
            }
        }

        public static Color yellow
        {
            get
            {
                return new Color(1, 1, 0);
            }
        }

        public static Color green
        {
            get
            {
                return new Color(0, 1, 0);
            }
        }

        public override string ToString()
        {
            return "RGB(" + r + ", " + g + ", " + b + ")";
        }
    }
}
