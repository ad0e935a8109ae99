/*
 * Drives the EcoPlayer scenes one fixed 1/60 s frame at a time and answers text commands against
 * them. The constructor resets the engine, starts the scenes and steps until MainScene is active.
 * Run parses a command, acts through the engine and Unity objects, and steps frames. Screenshot
 * and Find both use the slash-joined object paths that PathOf builds, so a path listed by screen
 * can be given to click.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EcoPlayer
{
    /// <summary>
    /// Runs the app's frames and answers the typed commands: screen, click, slide, frames, wait,
    /// size, quit.
    /// </summary>
    public class Player
    {
        public const float FrameTime = 1f / 60f;
        public const string Usage = "commands: screen, click PATH, slide NAME VALUE, frames N, wait SECONDS, size W H, quit";

        /// <summary>
        /// Starts LoadingScene and runs frames until MainScene is up.
        /// </summary>
        public Player(string streamingAssetsPath)
        {
            Engine.Reset();
            EcoScenes.Start(streamingAssetsPath);
            // At most 600 frames, ten seconds at 60 per second, are run while waiting for
            // MainScene to become active.
            for (int i = 0; i < 600 && Engine.ActiveScene != "MainScene"; i++) Engine.Frame(FrameTime);
            if (Engine.ActiveScene != "MainScene") throw new InvalidOperationException("MainScene did not open");
            Frames(2);
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++) Engine.Frame(FrameTime);
        }

        /// <summary>
        /// Answers one command; null for quit. A malformed one gets the usage line.
        /// </summary>
        public string Run(string line)
        {
            // Words are split on single spaces, and rest is the trimmed text after the first word.
            // For "slide Pump Power 3.5", rest is "Pump Power 3.5", the value is the last word and
            // the name is "Pump Power".
            string[] words = line.Trim().Split(' ');
            string rest = line.Trim().Substring(words[0].Length).Trim();
            switch (words[0])
            {
                case "screen": return Screenshot();
                case "click":
                    Button b = Find(rest)?.GetComponent<Button>();
                    if (b == null) return "no active button at " + rest;
                    // One frame runs after the press, so the click's effects appear in the next
                    // screen.
                    b.Press();
                    Frames(1);
                    return "clicked " + rest;
                case "slide":
                    float value;
                    if (rest.LastIndexOf(' ') < 0 || !TryParse(words[words.Length - 1], out value)) return Usage;
                    string name = rest.Substring(0, rest.LastIndexOf(' '));
                    EcoSlider s = UnityEngine.Object.FindObjectsOfType<EcoSlider>().FirstOrDefault(x => x.name == name);
                    if (s == null) return "no slider " + name;
                    // Drag start, value change, one frame and release follow the steps of dragging
                    // the handle. The reply reads the value back after release, so it shows what
                    // the slider kept.
                    s.onDragSlider();
                    s.slider.value = value;
                    Frames(1);
                    s.onReleaseSlider();
                    return name + " = " + s.slider.value.ToString(CultureInfo.InvariantCulture);
                case "frames":
                    int count;
                    // A count of zero or less parses but runs no frame.
                    if (!int.TryParse(rest, out count)) return Usage;
                    Frames(count);
                    return "ok";
                case "wait":
                    float seconds;
                    if (!TryParse(rest, out seconds)) return Usage;
                    // Seconds become whole frames, rounded up: 1 gives 60 frames and 0.01 gives 1.
                    Frames((int)Math.Ceiling(seconds / FrameTime));
                    return "ok";
                case "size":
                    int width, height;
                    if (words.Length < 3 || !int.TryParse(words[1], out width) || !int.TryParse(words[2], out height)) return Usage;
                    UnityEngine.Screen.width = width;
                    UnityEngine.Screen.height = height;
                    Frames(1);
                    return "ok";
                case "quit": return null;
                default: return Usage;
            }
        }

        private static bool TryParse(string text, out float value)
        {
            // Invariant culture means a dot as the decimal point, and AllowThousands accepts comma
            // group separators, as in 1,000.5.
            return float.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// Every active text with its path, then every active slider's value, but those that a
        /// CanvasGroup of alpha 0 hides.
        /// </summary>
        public string Screenshot()
        {
            StringBuilder sb = new StringBuilder();
            foreach (Graphic g in UnityEngine.Object.FindObjectsOfType<Graphic>().Where(x => Seen(x.transform)))
            {
                // Only Text and TextMeshProUGUI yield text; other graphics such as Image are
                // skipped.
                string t = g is Text ? ((Text)g).text : g is TextMeshProUGUI ? ((TextMeshProUGUI)g).text : null;
                // Line breaks are escaped, so each entry stays on one output line.
                if (t != null) sb.AppendLine(PathOf(g.transform) + ": " + t.Replace("\n", "\\n"));
            }
            // Slider values use up to three decimals: 0.12345 prints as 0.123 and 2 as 2.
            foreach (Slider s in UnityEngine.Object.FindObjectsOfType<Slider>().Where(x => Seen(x.transform)))
                sb.AppendLine(PathOf(s.transform) + " = " + s.value.ToString("0.###", CultureInfo.InvariantCulture));
            return sb.ToString();
        }

        /// <summary>
        /// False where the object's own or an ancestor's CanvasGroup has alpha 0.
        /// </summary>
        private static bool Seen(Transform t)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            return (group == null || group.alpha > 0) && (t.parent == null || Seen(t.parent));
        }

        public static string PathOf(Transform t)
        {
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        public static GameObject Find(string path)
        {
            // The leading slash makes Find match an absolute path from a root object, for example
            // Canvas/Menu/MoreR. Objects inactive in the hierarchy count as not found.
            GameObject found = GameObject.Find("/" + path);
            return found != null && found.activeInHierarchy ? found : null;
        }
    }
}
