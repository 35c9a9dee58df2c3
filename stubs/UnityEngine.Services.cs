// Stand-in for Unity's engine services (UnityEngine): input, time, the log, PlayerPrefs, the player's
// folders, JsonUtility, the screen and Gizmos, with only the members that src/ calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode { Return, KeypadEnter, LeftShift, Space, LeftArrow, RightArrow, UpArrow, DownArrow }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static float horizontal;

        // True only in the frame in which the key went down.
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static float GetAxis(string axisName) => axisName == "Horizontal" ? horizontal : 0f;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        internal static readonly List<string> lines = new List<string>();

        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("[Warning] ", message);
        public static void LogError(object message) => Write("[Error] ", message);

        static void Write(string mark, object message)
        {
            lines.Add(mark + message);
            Console.WriteLine(mark + message);
        }
    }

    // Kept in one file under persistentDataPath, so the values last from one run to the next.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, int> Values => values ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
    }

    // A player's folders, under one root that the host chooses: <root>/Launcher_Data (dataPath),
    // its StreamingAssets, and <root>/PersistentData as the save folder.
    public static class Application
    {
        internal static string root = Directory.GetCurrentDirectory();

        public static string dataPath => Folder(Path.Combine(root, "Launcher_Data"));
        public static string streamingAssetsPath => Folder(Path.Combine(dataPath, "StreamingAssets"));
        public static string persistentDataPath => Folder(Path.Combine(root, "PersistentData"));

        static string Folder(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }
    }

    // Public fields of [Serializable] classes, handed on to System.Text.Json.
    public static class JsonUtility
    {
        static JsonSerializerOptions Options(bool pretty) => new JsonSerializerOptions
        {
            IncludeFields = true,
            WriteIndented = pretty,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        public static string ToJson(object obj, bool prettyPrint) => JsonSerializer.Serialize(obj, obj.GetType(), Options(prettyPrint));
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, Options(false));
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;

        // The window takes the size asked for; there is no window here to draw, windowed or not.
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    // A renderer's: nothing is drawn here.
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
