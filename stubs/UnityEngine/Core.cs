// Stand-in for Unity's core services (Time, Input, Screen, Application, Debug, Random, Mathf,
// Cursor, Camera, Gizmos, yield instructions). Input and the settings are set by the host.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Time here advances only when the host runs a frame: deltaTime is the fixed EngineLoop.step
    /// times timeScale, and realtimeSinceStartup adds the same unscaled step, unlike Unity, where
    /// both follow real elapsed time.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            frameCount++;
            deltaTime = step * timeScale;
            time += deltaTime;
            realtimeSinceStartup += step;
        }

        internal static void Reset()
        {
            deltaTime = 0;
            time = 0;
            realtimeSinceStartup = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public static class Input
    {
        private static readonly HashSet<int> down = new HashSet<int>();
        private static readonly HashSet<int> up = new HashSet<int>();

        /// <summary>Set by the host; Unity's is read-only.</summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButtonDown(int button)
        {
            return down.Contains(button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return up.Contains(button);
        }

        /// <summary>Host side: the button goes down during the next frame.</summary>
        public static void SetMouseButtonDown(int button)
        {
            down.Add(button);
        }

        /// <summary>Host side: the button comes up during the next frame.</summary>
        public static void SetMouseButtonUp(int button)
        {
            up.Add(button);
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Clear()
        {
            EndFrame();
            mousePosition = Vector3.zero;
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    /// <summary>Keeps what is set; the monitor is 1920x1080.</summary>
    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; }

        public static Resolution currentResolution
        {
            get { return new Resolution { width = 1920, height = 1080 }; }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The new size applies at once in this stub, while Unity applies a resolution change
            // only when the current frame ends.
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        /// <summary>Back to the monitor's size in a window, for a fresh run.</summary>
        internal static void Reset()
        {
            SetResolution(1920, 1080, false);
        }
    }

    public enum SystemLanguage
    {
        English = 10,
        Japanese = 22,
        Unknown = 43
    }

    public static class Application
    {
        /// <summary>From the setting UNITY_PERSISTENT_DATA_PATH, else a folder in local app data.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in");
                // Unity's folder always exists.
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>From the setting UNITY_SYSTEM_LANGUAGE (a SystemLanguage name), else English.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage language;
                return Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE"), out language)
                    ? language
                    : SystemLanguage.English;
            }
        }

        /// <summary>Calls OnApplicationQuit and ends the host's loop.</summary>
        public static void Quit()
        {
            EngineLoop.Quit();
        }
    }

    /// <summary>Keeps every message in messages; writes them to output when the host sets it.</summary>
    public static class Debug
    {
        public static readonly List<string> messages = new List<string>();
        public static TextWriter output;

        public static void Log(object message)
        {
            Write(Convert.ToString(message));
        }

        public static void LogWarning(object message)
        {
            Write("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Write("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Write("Exception: " + exception.GetType().Name + ": " + exception.Message + Environment.NewLine + exception.StackTrace);
        }

        private static void Write(string text)
        {
            messages.Add(text);
            if (output != null)
                output.WriteLine(text);
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        /// <summary>
        /// This stub draws nothing, unlike Unity, which draws the line in the Scene view while
        /// gizmos are shown.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        /// <summary>The max is excluded; an empty range gives min.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            // Because NextDouble is below 1, max itself is never returned here, unlike Unity's
            // float Range, which includes max.
            return min + (float)random.NextDouble() * (max - min);
        }
    }

    public static class Mathf
    {
        public static float Max(float a, float b)
        {
            return Math.Max(a, b);
        }

        public static int Max(int a, int b)
        {
            return Math.Max(a, b);
        }

        public static float Min(float a, float b)
        {
            return Math.Min(a, b);
        }

        public static int Min(int a, int b)
        {
            return Math.Min(a, b);
        }

        public static float Sign(float f)
        {
            return f >= 0f ? 1f : -1f;
        }

        public static float Round(float f)
        {
            return (float)Math.Round(f, MidpointRounding.ToEven);
        }

        public static float Clamp01(float value)
        {
            return Math.Max(0f, Math.Min(1f, value));
        }
    }

    /// <summary>
    /// Only None is defined in this stub, unlike Unity, which also has Locked and Confined.
    /// </summary>
    public enum CursorLockMode
    {
        None
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    /// <summary>No camera is rendered: main is null, and RectTransformUtility maps one to one.</summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return null; }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal bool done;
    }

    public class AsyncOperation : YieldInstruction
    {
    }
}
