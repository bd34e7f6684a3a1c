// Stand-in for the Unity engine (UnityEngine.Time, Debug, Application, Screen, PlayerPrefs, LayerMask): the clock and plain holders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
            timeScale = 1f;
        }
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public static class Debug
    {
        private class Logger : ILogger
        {
            public bool logEnabled { get; set; } = true;
        }

        public static ILogger logger { get; } = new Logger();

        public static void Log(object message)
        {
            // Writes to standard error, where Unity sends messages to its Console window and log
            // file.
            if (logger.logEnabled) Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            if (logger.logEnabled) Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            if (logger.logEnabled) Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            // Prints even when logger.logEnabled is false. In Unity the logger drops exceptions
            // too when logging is disabled.
            Console.Error.WriteLine("Exception: " + exception);
        }
    }

    public static class Application
    {
        /// <summary>Setting: the folder the game writes its files into.</summary>
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "game-persistent");
        /// <summary>Setting: the folder of the data that ships with the game.</summary>
        public static string streamingAssetsPath { get; set; } = "data";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static bool quitRequested { get; private set; }

        /// <summary>
        /// Only sets quitRequested and returns. Unity's Quit closes the running player.
        /// </summary>
        public static void Quit()
        {
            quitRequested = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here, with fixed defaults. In Unity, width and height are read-only and report
        /// the real screen size.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; }
    }

    /// <summary>Values kept in a file in persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> values;
        private static string loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        private static Dictionary<string, int> Values()
        {
            if (values == null || loadedFrom != FilePath)
            {
                loadedFrom = FilePath;
                values = new Dictionary<string, int>();
                if (File.Exists(FilePath))
                {
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int split = line.LastIndexOf('=');
                        if (split > 0) values[line.Substring(0, split)] = int.Parse(line.Substring(split + 1));
                    }
                }
            }
            return values;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values().TryGetValue(key, out int value) ? value : defaultValue;
        }

        /// <summary>
        /// Writes the whole file on every call. Unity keeps changes in memory until
        /// PlayerPrefs.Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in values) lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(FilePath, lines);
        }
    }

    public struct LayerMask
    {
        /// <summary>The project's layer names by number (Unity's built-in ones, then the game's).</summary>
        public static readonly string[] layerNames = new string[32];

        static LayerMask()
        {
            layerNames[0] = "Default";
            layerNames[1] = "TransparentFX";
            layerNames[2] = "Ignore Raycast";
            layerNames[4] = "Water";
            layerNames[5] = "UI";
            layerNames[8] = "Player";
            layerNames[9] = "Actor";
            layerNames[10] = "Wall";
            layerNames[11] = "Obstacle";
            layerNames[12] = "Lava";
            layerNames[13] = "Mud";
        }

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(layerNames, layerName);
        }
    }
}
