// Stand-in for the game engine (UnityEngine): the application, the screen, the log, input, saved
// preferences and the Resources folder. Two settings (environment variables) place the files:
// ENGINE_PERSISTENT_DATA_PATH (default: PersistentData/ beside the program) and
// ENGINE_RESOURCES_PATH (default: Resources/ beside the program).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("ENGINE_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(AppContext.BaseDirectory, "PersistentData");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        internal static string resourcesPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("ENGINE_RESOURCES_PATH");
                return string.IsNullOrEmpty(path) ? Path.Combine(AppContext.BaseDirectory, "Resources") : path;
            }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        /// <summary>
        /// The version the build settings would give; there is no build here.
        /// </summary>
        public static string version
        {
            get { return "1.0.0"; }
        }

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// No network is assumed: the game's online checks see no connection.
        /// </summary>
        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.NotReachable; }
        }

        /// <summary>
        /// Follows the language of the process's culture.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "ja": return SystemLanguage.Japanese;
                    case "en": return SystemLanguage.English;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL " + url);
        }

        /// <summary>
        /// There is no renderer: the screenshot is a blank image of the screen's size.
        /// </summary>
        public static void CaptureScreenshot(string filename)
        {
            var texture = new Texture2D(Screen.width, Screen.height);
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename), texture.EncodeToPNG());
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        WindowsEditor,
        IPhonePlayer,
        Android,
        LinuxPlayer
    }

    public enum NetworkReachability
    {
        NotReachable
    }

    public enum SystemLanguage
    {
        English,
        Japanese,
        Unknown
    }

    public enum ScreenOrientation
    {
        Portrait,
        LandscapeLeft
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width
        {
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }

        public static ScreenOrientation orientation { get; set; }
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; }
    }

    public enum KeyCode
    {
        Escape,
        Space
    }

    /// <summary>
    /// There is no keyboard or touch screen: no key is ever pressed.
    /// </summary>
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    /// <summary>
    /// Writes each message as one line on the console.
    /// </summary>
    public static class Debug
    {
        class Logger : ILogger
        {
            public bool logEnabled { get; set; } = true;
        }

        public static ILogger logger { get; } = new Logger();

        public static void Log(object message)
        {
            Write(Console.Out, message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(Console.Out, string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Write(Console.Error, message);
        }

        public static void LogException(Exception exception)
        {
            Write(Console.Error, exception);
        }

        static void Write(TextWriter writer, object message)
        {
            if (logger.logEnabled)
            {
                writer.WriteLine(message);
            }
        }
    }

    /// <summary>
    /// Saved preferences, written through to a file under Application.persistentDataPath.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FILE_NAME = "PlayerPrefs.json";
        static string loadedFrom;
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, FILE_NAME);
                if (file != loadedFrom)
                {
                    loadedFrom = file;
                    values = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(loadedFrom ?? Path.Combine(Application.persistentDataPath, FILE_NAME), JsonSerializer.Serialize(Values));
        }
    }

    /// <summary>
    /// Reads the Resources folder from this machine: .json, .txt and .bytes files as TextAsset,
    /// .png and .jpg files as Texture2D or, when a Sprite is asked for, Sprite. A missing
    /// resource gives null.
    /// </summary>
    public static class Resources
    {
        static readonly List<Object> loaded = new List<Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = LoadFile(Path.Combine(Application.resourcesPath, path), systemTypeInstance);
            if (asset != null)
            {
                loaded.Add(asset);
            }
            return asset;
        }

        /// <summary>
        /// Loads the file at pathWithoutExtension with the first extension found, as the type
        /// asked for; null when there is none or it is of another kind.
        /// </summary>
        internal static Object LoadFile(string pathWithoutExtension, Type type)
        {
            string name = Path.GetFileName(pathWithoutExtension);
            foreach (string extension in new[] { ".json", ".txt", ".bytes" })
            {
                if (File.Exists(pathWithoutExtension + extension))
                {
                    var textAsset = new TextAsset(File.ReadAllBytes(pathWithoutExtension + extension)) { name = name };
                    return type.IsInstanceOfType(textAsset) ? textAsset : null;
                }
            }
            foreach (string extension in new[] { ".png", ".jpg" })
            {
                if (File.Exists(pathWithoutExtension + extension))
                {
                    var texture = new Texture2D(1, 1) { name = name };
                    texture.LoadImage(File.ReadAllBytes(pathWithoutExtension + extension));
                    if (type == typeof(Sprite))
                    {
                        return Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100f);
                    }
                    return type.IsInstanceOfType(texture) ? texture : null;
                }
            }
            return null;
        }

        /// <summary>
        /// The resources loaded so far that are of type T.
        /// </summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return loaded.FindAll(o => o is T && o).ConvertAll(o => (T)o).ToArray();
        }
    }

    public static class Caching
    {
        /// <summary>
        /// Downloaded asset bundles are not cached here, so there is nothing to clean.
        /// </summary>
        public static bool CleanCache()
        {
            return true;
        }
    }
}
