// Stands in for the Unity engine: time, input, saved settings, resources, the application and the
// log. The host sets the input and names the settings file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;

        /// <summary>
        /// 1/60 s times timeScale in Update; 0.02 in FixedUpdate.
        /// </summary>
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }
    }

    /// <summary>
    /// Axes and keys are held as the host sets them; a button pressed is down in the next frame
    /// and up in the one after.
    /// </summary>
    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly HashSet<string> keys = new HashSet<string>();
        private static HashSet<string> pressed = new HashSet<string>();
        private static HashSet<string> down = new HashSet<string>();
        private static HashSet<string> up = new HashSet<string>();

        /// <summary>
        /// The object under the mouse, or null.
        /// </summary>
        public static GameObject hover;

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);

        public static bool GetButtonUp(string buttonName) => up.Contains(buttonName);

        public static bool GetKey(string name) => keys.Contains(name);

        public static bool GetMouseButtonUp(int button) => up.Contains("mouse " + button);

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static void SetKey(string name, bool held)
        {
            if (held)
            {
                keys.Add(name);
            }
            else
            {
                keys.Remove(name);
            }
        }

        public static void Press(string buttonName)
        {
            pressed.Add(buttonName);
        }

        /// <summary>
        /// Mouse button 0 is also the Fire1 button.
        /// </summary>
        public static void Click(int button)
        {
            Press("mouse " + button);
            if (button == 0)
            {
                Press("Fire1");
            }
        }

        internal static void Advance()
        {
            up = down;
            down = pressed;
            pressed = new HashSet<string>();
        }
    }

    /// <summary>
    /// A key never saved reads 0. Values are kept in a plain text file, one "key=value" a line.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, float> values = new Dictionary<string, float>();
        private static string file;

        public static float GetFloat(string key) => values.TryGetValue(key, out float value) ? value : 0;

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        /// <summary>
        /// Reads the settings saved in the file, which Save writes back.
        /// </summary>
        public static void Open(string path)
        {
            file = path;
            values.Clear();
            foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
            {
                string[] pair = line.Split('=');
                values[pair[0]] = float.Parse(pair[1], CultureInfo.InvariantCulture);
            }
        }

        public static void Save()
        {
            File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value.ToString("R", CultureInfo.InvariantCulture)));
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static Object Load(string path) => prefabs.TryGetValue(path, out GameObject prefab) ? prefab : null;

        /// <summary>
        /// Keeps the object aside as a prefab under the name: out of the scene, never found, never
        /// run.
        /// </summary>
        public static void Add(string path, GameObject prefab)
        {
            Engine.Remove(prefab);
            prefabs[path] = prefab;
        }
    }

    public static class Application
    {
        /// <summary>
        /// False once Quit is called; the host then stops.
        /// </summary>
        public static bool isPlaying = true;

        public static void Quit()
        {
            PlayerPrefs.Save();
            isPlaying = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
