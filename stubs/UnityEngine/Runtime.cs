// A stand-in for Unity: time, screen, input, application, logging, system info, GUI and cursor,
// and the attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public struct Resolution { public int width; public int height; }

    /// <summary>Set by the host.</summary>
    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static bool fullScreen { get; set; }
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
    }

    public enum KeyCode { Tab = 9, Return = 13, Backslash = 92, UpArrow = 273, DownArrow = 274, F11 = 292 }
    public struct Touch { public Vector2 deltaPosition; }

    /// <summary>Keys, mouse, axes and touches, set by the host for the next frame.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        private static readonly bool[] mouseButtons = new bool[3];
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly List<Touch> touches = new List<Touch>();
        public static Vector3 mousePosition { get; private set; }

        public static void ReleaseKey(KeyCode key) { keysUp.Add(key); }
        public static void SetMouseButton(int button, bool down) { mouseButtons[button] = down; }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetMousePosition(Vector3 position) { mousePosition = position; }
        public static void AddTouch(Touch touch) { touches.Add(touch); }

        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        public static bool GetMouseButton(int button) { return mouseButtons[button]; }
        /// <summary>
        /// An axis that was not set reads as 0 here. Unity throws an ArgumentException for an axis
        /// name that is not set up in its input settings.
        /// </summary>
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        internal static void EndFrame() { keysUp.Clear(); axes.Clear(); }
        internal static void Reset() { EndFrame(); touches.Clear(); Array.Clear(mouseButtons, 0, 3); mousePosition = Vector3.zero; }
    }

    public enum SystemLanguage { English = 10, French = 14, German = 15, Unknown = 42 }

    public static class Application
    {
        /// <summary>Set by the host.</summary>
        public static string streamingAssetsPath { get; set; } = "StreamingAssets";
        public static string productName { get; set; } = "Eco";
        public static string version { get; set; } = "1.0";
        /// <summary>
        /// This is a fixed string, whereas Unity returns its engine version.
        /// </summary>
        public static string unityVersion { get { return "stand-in"; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static List<string> OpenedURLs { get; } = new List<string>();
        public static SystemLanguage systemLanguage
        {
            get
            {
                // Every UI language other than German, French and English gives Unknown here,
                // while Unity tells many more languages apart.
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "de": return SystemLanguage.German;
                    case "fr": return SystemLanguage.French;
                    case "en": return SystemLanguage.English;
                    default: return SystemLanguage.Unknown;
                }
            }
        }
        /// <summary>
        /// The URL is only recorded and printed and nothing is opened, unlike Unity, which hands it
        /// to the system.
        /// </summary>
        public static void OpenURL(string url) { OpenedURLs.Add(url); Console.WriteLine("OpenURL: " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("[Log] " + message); }
        public static void LogWarning(object message) { Console.WriteLine("[Warning] " + message); }
        public static void LogError(object message) { Console.WriteLine("[Error] " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("[Exception] " + exception); }
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    /// <summary>Reads this machine.</summary>
    public static class SystemInfo
    {
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        /// <summary>
        /// This gives the process architecture name rather than the processor model name Unity
        /// reports.
        /// </summary>
        public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
        /// <summary>
        /// These graphics values are fixed and no device is queried, unlike Unity.
        /// </summary>
        public static int graphicsMemorySize { get { return 0; } }
        public static string graphicsDeviceType { get { return "Null"; } }
        public static string graphicsDeviceName { get { return "Null Device"; } }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
    }

    public enum EventType { MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, [Obsolete] keyDown = 4 }

    public class Event
    {
        public static Event current { get; set; }
        public EventType type { get; set; }
        public KeyCode keyCode { get; set; }
        public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
    }

    public enum TextAnchor { UpperLeft }
    public enum FontStyle { Normal }
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public class GUIStyleState { public Color textColor; }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    /// <summary>GUI calls are recorded, nothing is drawn.</summary>
    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static List<string> Labels { get; } = new List<string>();
        public static void Label(Rect position, string text, GUIStyle style) { Labels.Add(text); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static Texture2D texture { get; private set; }
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { Cursor.texture = texture; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }
    public class DisallowMultipleComponent : Attribute { }
    public class ExecuteInEditMode : Attribute { }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    public class HelpURLAttribute : Attribute { public HelpURLAttribute(string url) { } }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class SerializeField : Attribute { }
    public abstract class PropertyAttribute : Attribute { }
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute(int minLines, int maxLines) { } }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        /// <summary>
        /// This reports the process working set, capped at uint.MaxValue, rather than the memory
        /// Unity itself has reserved.
        /// </summary>
        public static uint GetTotalReservedMemory() { return (uint)Math.Min(Environment.WorkingSet, uint.MaxValue); }
    }
}
