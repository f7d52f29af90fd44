// Stand-in for the Unity engine, which is not rebuilt here: time, input, screen, application,
// devices, drawing and saved preferences. Devices and drawing do no real output; they record what
// was asked in Engine.events and Engine.labels.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public sealed class HideInInspector : Attribute
    {
    }

    public enum KeyCode
    {
        Escape
    }

    public enum ScreenOrientation
    {
        Landscape
    }

    public enum TextAnchor
    {
        UpperLeft
    }

    public static class Time
    {
        public static float deltaTime, unscaledDeltaTime;

        /// <summary>0 freezes scaled time: deltaTime, WaitForSeconds and delayed Destroy.</summary>
        public static float timeScale = 1;
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>The maximum is excluded.</summary>
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            // Never reaches max here; Unity's float Range can return max itself.
            return min + (float)generator.NextDouble() * (max - min);
        }
    }

    public static class Input
    {
        internal static KeyCode? keyDown;

        public static bool GetKeyDown(KeyCode key)
        {
            return keyDown == key;
        }
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static ScreenOrientation orientation;
    }

    public static class Application
    {
        /// <summary>The frame rate the host runs at.</summary>
        public static int targetFrameRate = -1;

        public static void Quit()
        {
            // Only sends OnApplicationQuit; unlike a Unity player, the program keeps running.
            Engine.Broadcast("OnApplicationQuit");
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Engine.events.Add("vibrate");
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public sealed class GUIStyleState
    {
        public Color textColor;
    }

    public sealed class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public readonly GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style)
        {
            // Position and style are ignored; only the text is kept.
            Engine.labels.Add(text);
        }
    }

    /// <summary>Kept in a plain text file, one "key value" a line; path is where it lives.</summary>
    public static class PlayerPrefs
    {
        static string file = "playerprefs.txt";
        static Dictionary<string, string> values;

        public static string path
        {
            get { return file; }
            set { file = value; values = null; }
        }

        static Dictionary<string, string> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(line => line.Split(' ')).ToDictionary(pair => pair[0], pair => pair[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key)
        {
            return Values.TryGetValue(key, out string value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int number) ? number : 0;
        }

        public static float GetFloat(string key)
        {
            return Values.TryGetValue(key, out string value) && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float number) ? number : 0;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            // Writes the file on every Set; Unity saves on quit or on PlayerPrefs.Save.
            File.WriteAllLines(file, Values.Select(pair => pair.Key + " " + pair.Value));
        }
    }
}
