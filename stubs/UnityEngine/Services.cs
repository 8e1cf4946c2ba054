// Stand-in for the Unity engine's API: Time, Input, PlayerPrefs (kept in a plain text file that the
// host names), Random, Debug, Application, Screen and SceneManager; and plain stand-ins for the
// services these machines lack: Social sign-in (always refused) and the Android bridge (no Java VM
// here, so it throws as it does off-device).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    /// <summary>
    /// Each frame is 0.02 s of game time, scaled by timeScale.
    /// </summary>
    public static class Time
    {
        internal static double timeAsDouble;

        public static float timeScale = 1;

        public static float deltaTime
        {
            get { return 0.02f * timeScale; }
        }

        public static float fixedDeltaTime
        {
            get { return 0.02f; }
        }
    }

    public enum KeyCode
    {
        Space,
        Escape,
    }

    /// <summary>
    /// Keys and buttons that the host pressed for this one frame.
    /// </summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly HashSet<int> mouse = new HashSet<int>();

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return mouse.Contains(button);
        }

        internal static void Clear()
        {
            keys.Clear();
            mouse.Clear();
        }
    }

    /// <summary>
    /// Written to the host's file on every change, a line a key: type, key and value, split by tabs.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        internal static void Open(string path)
        {
            file = path;
            values.Clear();
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    string[] parts = line.Split('\t', 3);
                    values[parts[1]] = parts[0] == "int" ? int.Parse(parts[2]) : parts[2];
                }
            }
        }

        static void Save()
        {
            if (file == null)
            {
                return;
            }
            var lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in values)
            {
                lines.Add((pair.Value is int ? "int" : "string") + "\t" + pair.Key + "\t" + pair.Value);
            }
            File.WriteAllLines(file, lines);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            Save();
        }

        public static string GetString(string key)
        {
            return values.TryGetValue(key, out object v) && v is string s ? s : "";
        }

        public static void SetString(string key, string value)
        {
            values[key] = value ?? "";
            Save();
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (values.Remove(key))
            {
                Save();
            }
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>
        /// The max is excluded; equal bounds give min.
        /// </summary>
        public static int Range(int min, int max)
        {
            return max > min ? generator.Next(min, max) : min;
        }

        /// <summary>
        /// Both ends included, given in either order.
        /// </summary>
        public static float Range(float min, float max)
        {
            return (float)(min + (max - min) * generator.NextDouble());
        }
    }

    public static class Debug
    {
        internal static int exceptions;

        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("error: " + message);
        }

        public static void LogException(Exception exception)
        {
            exceptions++;
            Console.WriteLine("exception: " + exception);
        }
    }

    public static class Application
    {
        internal static bool quitting;

        /// <summary>
        /// Ends the host's run.
        /// </summary>
        public static void Quit()
        {
            quitting = true;
        }

        /// <summary>
        /// There is no browser here: the address is printed.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("open URL: " + url);
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
    }

    /// <summary>
    /// Stand-in for the platform's sign-in: no account here, so sign-in is refused.
    /// </summary>
    public static class Social
    {
        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("leaderboard shown");
        }

        class LocalUser : ILocalUser
        {
            public bool authenticated
            {
                get { return false; }
            }

            public void Authenticate(Action<bool> callback)
            {
                callback(false);
            }
        }
    }

    /// <summary>
    /// Stand-in for the Android bridge. There is no Java VM here, so making one throws as it does
    /// off-device, and callers take their defaults.
    /// </summary>
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className)
        {
            throw new Exception("AndroidJavaObject " + className + ": there is no Java VM here");
        }

        public T Call<T>(string methodName, params object[] args)
        {
            throw new Exception("AndroidJavaObject." + methodName + ": there is no Java VM here");
        }

        public void Call(string methodName, params object[] args)
        {
            throw new Exception("AndroidJavaObject." + methodName + ": there is no Java VM here");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            throw new Exception("AndroidJavaClass." + methodName + ": there is no Java VM here");
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex
        {
            get { return 0; }
        }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene();
        }

        /// <summary>
        /// At the end of the frame, every object not kept by DontDestroyOnLoad goes and the host's
        /// builder makes the scene again.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.loadPending = true;
        }
    }
}
