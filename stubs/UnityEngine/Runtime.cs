// Stand-in for the Unity engine: time, input, the application, logging, maths, colours, assets,
// Resources and PlayerPrefs, with only the members that the game's scripts, the example and the
// tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time
        {
            get { return (float)Host.Now; }
        }
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Host.pressedKey == key;
        }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch,
        English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic,
        Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese,
        Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, Unknown
    }

    public static class Application
    {
        internal static bool quitting;

        /// <summary>
        /// Only sets a flag for the host and returns; a Unity player build closes the application
        /// instead.
        /// </summary>
        public static void Quit()
        {
            quitting = true;
        }

        /// <summary>
        /// The language of the machine's UI culture; Unknown where none fits.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                while (!culture.IsNeutralCulture && culture.Parent.Name != "")
                {
                    culture = culture.Parent;
                }
                return Enum.TryParse(culture.EnglishName, out SystemLanguage language) ? language : SystemLanguage.Unknown;
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A plain stored value that nothing reads here; in Unity it sets how long the device waits
        /// before dimming the screen.
        /// </summary>
        public static int sleepTimeout { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Mathf
    {
        public static int Min(int a, int b)
        {
            return Math.Min(a, b);
        }

        public static int Max(int a, int b)
        {
            return Math.Max(a, b);
        }

        /// <summary>
        /// Math.Clamp throws ArgumentException when min is greater than max, whereas Unity's
        /// Mathf.Clamp does not throw and returns min or max instead.
        /// </summary>
        public static int Clamp(int value, int min, int max)
        {
            return Math.Clamp(value, min, max);
        }

        public static float Floor(float f)
        {
            return MathF.Floor(f);
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        /// <summary>
        /// The maximum is excluded.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            return minInclusive < maxExclusive ? generator.Next(minInclusive, maxExclusive) : minInclusive;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1, 1, 1, 1); }
        }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }

        public static implicit operator Color32(Color c)
        {
            return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
        }

        static byte ToByte(float f)
        {
            return (byte)MathF.Round(Math.Clamp(f, 0, 1) * 255);
        }
    }

    /// <summary>
    /// Empty here; Unity's Rect holds a position and a size.
    /// </summary>
    public struct Rect
    {
    }

    public class GUIContent
    {
        public string text;

        public GUIContent()
        {
            text = string.Empty;
        }

        public GUIContent(string text)
        {
            this.text = text;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class Sprite : Object
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The required type is dropped: AddComponent in this stub does not add it, whereas Unity
        /// adds the required component along with the script.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
        internal int resumeFrame;
        internal double resumeTime;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            routines.Push(routine);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// The folder of the text and image files; the game copies its Resources beside the
        /// program.
        /// </summary>
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        static Dictionary<string, Object> registered = new Dictionary<string, Object>();

        /// <summary>
        /// The host registers the prefabs that the scripts load by name.
        /// </summary>
        public static void Register(string name, Object asset)
        {
            registered[name] = asset;
        }

        /// <summary>
        /// A registered asset, a Sprite from name.png or a TextAsset from another file named
        /// name; null when there is none.
        /// </summary>
        public static T Load<T>(string name) where T : Object
        {
            if (registered.TryGetValue(name, out Object asset))
            {
                return asset as T ?? (asset as GameObject)?.GetComponent<T>();
            }
            bool sprite = typeof(T) == typeof(Sprite);
            string file = Directory.Exists(Folder)
                ? Directory.GetFiles(Folder, name + ".*").FirstOrDefault(f => (Path.GetExtension(f) == ".png") == sprite)
                : null;
            if (file == null)
            {
                return null;
            }
            Object loaded = sprite ? new Sprite() : new TextAsset(File.ReadAllText(file));
            loaded.name = name;
            return loaded as T;
        }
    }

    /// <summary>
    /// Held in memory. Where the host names a file, it is read at first use and written by Save,
    /// which the host calls when the program ends.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string FilePath;

        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (FilePath != null && File.Exists(FilePath))
                    {
                        foreach (string[] parts in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                        {
                            values[parts[0]] = parts[1] == "int" ? int.Parse(parts[2]) : Uri.UnescapeDataString(parts[2]);
                        }
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            return Values.TryGetValue(key, out object value) && value is int i ? i : 0;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static string GetString(string key)
        {
            return Values.TryGetValue(key, out object value) && value is string s ? s : string.Empty;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        public static void Save()
        {
            if (FilePath != null)
            {
                File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + (p.Value is int ? "int\t" + p.Value : "string\t" + Uri.EscapeDataString((string)p.Value))));
            }
        }
    }
}
