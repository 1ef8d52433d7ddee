/*
 * Stand-in for Unity's runtime services: time, input (set by the host through PlayerLoop), player
 * preferences kept in memory, the log file, the data folder, the script attributes and
 * WaitForSeconds.
 */
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        internal static double scaledTime, unscaledTime;

        // One frame is 0.02 seconds of play, scaled.
        public static float deltaTime { get { return 0.02f * timeScale; } }
        public static float time { get { return (float)scaledTime; } }
    }

    public enum KeyCode
    {
        V
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static float GetAxis(string axisName)
        {
            axes.TryGetValue(axisName, out float value);
            return value;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key)
        {
            return values.TryGetValue(key, out object value) ? (int)value : 0;
        }

        public static float GetFloat(string key)
        {
            return values.TryGetValue(key, out object value) ? (float)value : 0;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static void DeleteKey(string key)
        {
            values.Remove(key);
        }
    }

    // Lines go to Player.log in the data folder, as a Unity player writes its log.
    public static class Debug
    {
        public static void Log(object message)
        {
            File.AppendAllText(Path.Combine(Application.persistentDataPath, "Player.log"), message + "\n");
        }
    }

    public static class Application
    {
        static string dataPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "naval-defence");

        // Settable by the host; the folder is made when it is first asked for.
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SerializeField : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class ExecuteInEditMode : System.Attribute
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
