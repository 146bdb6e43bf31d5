// Stand-in for the Unity engine: frame time, a 1024 x 768 screen with no renderer, the immediate
// GUI read back by the host, the application's quit and screenshot requests, and random numbers.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// The length of the current frame in seconds, set by the host before each frame.
        /// </summary>
        public static float deltaTime { get; set; }
        public static float timeScale { get; set; } = 1.0f;
    }

    public static class Screen
    {
        public static int width { get; } = 1024;
        public static int height { get; } = 768;
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class GUI
    {
        /// <summary>
        /// The host's click of this pass as a screen point from the top left, or null.
        /// </summary>
        public static (float x, float y)? click;
        /// <summary>
        /// The texts that the boxes show, in the order they are drawn. The host clears it before
        /// each pass.
        /// </summary>
        public static readonly List<string> boxes = new List<string>();

        public static bool Button(Rect position, string text)
        {
            return click is (float x, float y)
                && x >= position.x && x < position.x + position.width
                && y >= position.y && y < position.y + position.height;
        }

        public static void Box(Rect position, string text)
        {
            boxes.Add(text);
        }
    }

    public static class Application
    {
        /// <summary>
        /// The file that a screenshot was asked for, or null. Nothing is written.
        /// </summary>
        public static string screenshotFile;
        public static bool quitRequested;

        public static void CaptureScreenshot(string filename)
        {
            screenshotFile = filename;
        }

        public static void Quit()
        {
            quitRequested = true;
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>
        /// Gives min to max - 1.
        /// </summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }
}
