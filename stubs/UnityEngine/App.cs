// Stands in for the Unity engine: time, screen, input, application paths, log, player prefs, resources, the Java bridge.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    // Simulated time, advanced by EngineHost.Step.
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public static class Screen
    {
        /// <summary>
        /// Screen.width and height can be set here; in Unity both are read-only.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    /// <summary>
    /// Only three key codes exist here; Unity's KeyCode has many more, with these same values.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32
    }

    // Set by EngineHost.Tap and EngineHost.Key for one frame.
    public static class Input
    {
        internal static bool buttonDown;
        internal static readonly List<KeyCode> keysDown = new List<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }
        public static bool multiTouchEnabled { get; set; } = true;

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && buttonDown;
        }

        /// <summary>
        /// True only in a tap's frame here; Unity's GetMouseButton stays true each frame the button
        /// is held.
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && buttonDown;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;

        public static string dataPath
        {
            get { return EngineHost.DataPath; }
        }

        public static string streamingAssetsPath
        {
            get { return EngineHost.DataPath + "/StreamingAssets"; }
        }

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(EngineHost.PersistentDataPath);
                return EngineHost.PersistentDataPath;
            }
        }

        /// <summary>
        /// Only sets a flag for EngineHost here; in a built Unity player this closes the
        /// application.
        /// </summary>
        public static void Quit()
        {
            EngineHost.QuitRequested = true;
        }
    }

    // One line each on standard output.
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message == null ? "Null" : message.ToString());
        }

        /// <summary>
        /// Printed like a plain log here, with no level marked as in Unity.
        /// </summary>
        public static void LogWarning(object message)
        {
            Log(message);
        }

        public static void LogError(object message)
        {
            Log(message);
        }

        public static void LogException(Exception exception)
        {
            Log(exception);
        }
    }

    // Kept in memory and written to persistentDataPath/PlayerPrefs.json on every change.
    public static class PlayerPrefs
    {
        class Store
        {
            /// <summary>
            /// One key can hold an int, a float and a string at once here; in Unity a key holds one
            /// value.
            /// </summary>
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Store store;
        static string storePath;

        // Read on first use, and again when the data folder changes.
        static Store Data
        {
            get
            {
                string path = Application.persistentDataPath + "/PlayerPrefs.json";
                if (store == null || storePath != path)
                {
                    store = File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) : new Store();
                    storePath = path;
                }
                return store;
            }
        }

        static void Write()
        {
            File.WriteAllText(storePath, JsonConvert.SerializeObject(store, Formatting.Indented));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return Data.floats.TryGetValue(key, out float v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Data.strings.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Data.ints[key] = value;
            Write();
        }

        public static void SetFloat(string key, float value)
        {
            Data.floats[key] = value;
            Write();
        }

        public static void SetString(string key, string value)
        {
            Data.strings[key] = value;
            Write();
        }

        public static void DeleteKey(string key)
        {
            Data.ints.Remove(key);
            store.floats.Remove(key);
            store.strings.Remove(key);
            Write();
        }
    }

    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> placeholders = new Dictionary<(string, Type), Object>();

        // A registered prefab (or its component of type T); else a blank placeholder asset, the same one each time.
        public static T Load<T>(string path) where T : Object
        {
            GameObject prefab = EngineHost.Prefab(path);
            if (prefab != null)
            {
                return prefab is T asset ? asset : prefab.GetComponent<T>();
            }
            if (typeof(T) == typeof(GameObject))
            {
                return null;
            }
            // Where Unity gives null for a path with no asset, this stub hands out a placeholder
            // for every type but GameObject.
            if (!placeholders.TryGetValue((path, typeof(T)), out Object o))
            {
                string name = path.Substring(path.LastIndexOf('/') + 1);
                if (typeof(Component).IsAssignableFrom(typeof(T)))
                {
                    EngineHost.buildingAsset++;
                    o = new GameObject(name).AddComponent(typeof(T));
                    EngineHost.buildingAsset--;
                }
                else
                {
                    o = (Object)Activator.CreateInstance(typeof(T), true);
                    o.name = name;
                }
                placeholders[(path, typeof(T))] = o;
            }
            return (T)o;
        }
    }

    // No Java bridge here: making one throws.
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            throw new NotSupportedException("No Java bridge for " + className);
        }

        public T GetStatic<T>(string fieldName)
        {
            throw new NotSupportedException();
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            throw new NotSupportedException();
        }

        public T Call<T>(string methodName, params object[] args)
        {
            throw new NotSupportedException();
        }

        public void Call(string methodName, params object[] args)
        {
            throw new NotSupportedException();
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
