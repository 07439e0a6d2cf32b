// Stand-in for the Unity engine: the platform around the game: Application, Screen, Display, Cursor, Debug,
// Gizmos and GUIUtility. The host may set Application.platform and dataPath; it reads Application.quitRequested to
// end when the game quits.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17,
    }

    public static class Application
    {
        static string persistentDataPathValue =
            Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(Directory.GetCurrentDirectory(), "persistent");

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static string dataPath { get; set; } = Directory.GetCurrentDirectory();
        public static int targetFrameRate { get; set; } = -1;

        // Where saves and prefs go: $PERSISTENT_DATA_PATH if set, else <current directory>/persistent. Reading it makes
        // sure the directory exists.
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(persistentDataPathValue); return persistentDataPathValue; }
        }

        // Set by Quit(); the host ends when it sees it.
        public static bool quitRequested = false;

        public static void Quit() { quitRequested = true; }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 960;
        public static int height { get; set; } = 540;
        public static bool fullScreen { get; set; } = false;
        public static Resolution currentResolution { get; private set; } = new Resolution { width = 960, height = 540 };

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
            currentResolution = new Resolution { width = width, height = height };
        }
    }

    public sealed class Display
    {
        public static Display main = new Display();

        public int systemWidth { get; } = 1920;
        public int systemHeight { get; } = 1080;
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    // Messages go to standard output.
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message ?? "Null");
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + (message ?? "Null"));
        public static void LogError(object message) => Console.WriteLine("Error: " + (message ?? "Null"));
    }

    // There is no editor view: Gizmos draw nothing.
    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    // The UI is a screen-space overlay canvas, so GUI points are screen pixels.
    public static class GUIUtility
    {
        public static Vector2 ScreenToGUIPoint(Vector2 screenPoint) => screenPoint;
    }
}
