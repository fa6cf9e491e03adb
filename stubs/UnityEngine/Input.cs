// Stand-in for the Unity engine's input, screen, clock and log: the example feeds one frame's
// key or touch through Player.Frame. Plain C#, not Unity's code.
using System;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        UpArrow = 273,
        DownArrow,
        RightArrow,
        LeftArrow
    }

    public enum TouchPhase
    {
        Began,
        Moved
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    public static class Input
    {
        internal static KeyCode s_Key;
        internal static Touch? s_Touch;

        public static int touchCount { get { return s_Touch.HasValue ? 1 : 0; } }

        public static Touch GetTouch(int index)
        {
            return s_Touch.Value;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return key == s_Key;
        }
    }

    // Like the engine, the size cannot be read while a script is being constructed.
    public static class Screen
    {
        /// <summary>
        /// This is always 1000 pixels in this stub, unlike Unity, which gives the real screen or
        /// window size.
        /// </summary>
        public static int width { get { return Size(1000); } }
        public static int height { get { return Size(1000); } }

        static int Size(int pixels)
        {
            if (Player.s_Constructing)
                throw new InvalidOperationException("Screen size read in a script's constructor or field initializer: read it in Awake or Start");
            return pixels;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get { return 1f / 60f; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("[log] " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("[error] " + message);
        }
    }
}
