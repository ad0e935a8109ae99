/*
 * Drives a Dradato console scene from standard input. buildScene assembles the scene in code: an
 * application controller, a scene controller whose startup queue applies the configured debug
 * level, frame rate and language, and a system canvas holding a disabled FPS display and the
 * console with its headline, output and input fields. Start loads the scene and runs one frame.
 * Enter then turns each line into a key release or a submitted console command, runs about a
 * second of frames and returns the newly shown text, using the shown count it shares with Start.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Dradato.Commons.Logging;
using Dradato.Commons.XML.Config;
using Dradato.Unity;
using Dradato.Unity.Debugging;
using Dradato.Unity.Scene;
using UnityEngine;
using UnityEngine.UI;
using DradatoConsoleView = Dradato.Unity.Debugging.Console.Console;

namespace DradatoConsole
{
    /// <summary>The app's controller, as an app hands it in.</summary>
    public class DemoApplication : ApplicationController { }

    /// <summary>The scene's controller: its startup queue applies the settings.</summary>
    public class DemoScene : AbstractSceneController
    {
        protected override bool initializeSceneStartup()
        {
            // applySettings is queued and started here, and it calls startNextQueRoutine again at
            // its own end, after the settings are applied.
            startupQue.Add(applySettings());
            startNextQueRoutine();
            return true;
        }

        private IEnumerator applySettings()
        {
            ApplicationLogger.setCurrentDebugLevel((int)ST4UConfig.Instance.DebugLvl);
            Application.targetFrameRate = ST4UConfig.Instance.getActiveGraphicPreset().MaxFPS;
            ApplicationController.Instance.changeLanguage(ST4UConfig.Instance.DefaultLanguage.LocaleCode);
            UnityLogger.Instance.log(ApplicationLogger.DebugLevel.Info, "Settings read, language " + ApplicationController.Instance.CurrentLanguage);
            startNextQueRoutine();
            yield break;
        }
    }

    /// <summary>
    /// Does Unity's part: builds the scene, turns each typed line into keys and runs a second of frames.
    /// "\" shows or hides the console, "F11" toggles the FPS display, any other line is typed into the console and entered.
    /// </summary>
    public static class Program
    {
        private static void buildScene()
        {
            new GameObject(ApplicationController.GAME_OBJECT_NAME).AddComponent<DemoApplication>();
            new GameObject("SceneController").AddComponent<DemoScene>();
            GameObject canvas = new GameObject(ApplicationController.GAME_OBJECT_SYSTEM_CANVAS, typeof(RectTransform));
            // The canvas stays inactive while components are added and wired, so the console's
            // Awake and OnEnable run only when the canvas is activated at the end, after its
            // headline, output and input components are set.
            canvas.SetActive(false);
            canvas.AddComponent<FPSMEMDisplay>().enabled = false;
            GameObject panel = new GameObject(DradatoConsoleView.GAME_OBJECT_NAME, typeof(RectTransform));
            panel.transform.SetParent(canvas.transform);
            DradatoConsoleView console = panel.AddComponent<DradatoConsoleView>();
            console.headlineComponent = child(panel, "ConsoleHeadLine").AddComponent<Text>();
            console.outputComponent = child(panel, "ConsoleOutput").AddComponent<Text>();
            console.inputComponent = child(panel, "ConsoleInput").AddComponent<InputField>();
            canvas.SetActive(true);
        }

        private static GameObject child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform);
            return go;
        }

        /// <summary>
        /// Length of console output already returned by Enter. Start resets it to zero, so the
        /// first Enter also returns everything written during startup.
        /// </summary>
        private static int shown;

        /// <summary>Loads the scene and runs its first frame.</summary>
        public static void Start()
        {
            Engine.RegisterScene("ConsoleScene", buildScene);
            Engine.LoadScene("ConsoleScene");
            Engine.Frame();
            shown = 0;
        }

        /// <summary>Takes one typed line and returns what the FPS display and the console newly show.</summary>
        public static string Enter(string line)
        {
            DradatoConsoleView console = DradatoConsoleView.Instance;
            if (line == "\\" || line == "F11")
            {
                // The two toggle lines are sent as key releases and never typed into the console,
                // so they act whether the console is shown or hidden.
                Input.ReleaseKey(line == "F11" ? KeyCode.F11 : KeyCode.Backslash);
            }
            else if (console.gameObject.activeSelf)
            {
                // Any other line reaches the console only while it is active. With the console
                // hidden, the line is dropped and only the frames run.
                console.inputComponent.text = line;
                Engine.SendEvent(new UnityEngine.Event { type = EventType.KeyDown, keyCode = KeyCode.Return });
            }
            // Runs frames until their deltaTime adds up to almost a second; with a deltaTime of
            // 1/60 that is 60 frames.
            for (float second = 0; second < 0.999f; second += Time.deltaTime) Engine.Frame();
            // Clearing first means the result holds only what is drawn for this one repaint, one
            // label per line.
            GUI.Labels.Clear();
            Engine.SendEvent(new UnityEngine.Event { type = EventType.Repaint });
            string labels = string.Concat(GUI.Labels.Select(label => label + "\n"));
            string output = console.outputComponent.text;
            // Example: with shown at 120 and the output at 150 characters, the last 30 are
            // returned; if the output shrank to 30, all of it is returned and shown becomes 30.
            string added = output.Length >= shown ? output.Substring(shown) : output;
            shown = output.Length;
            return labels + added;
        }

        public static void Main(string[] args)
        {
            // Relative paths such as the logger's DATA/logs/ then resolve beside the executable,
            // whatever directory the program was started from.
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            Start();
            Console.WriteLine("ConsoleScene is up. Type \\ to show the console, then commands such as help, dlvl, fps, info; F11 toggles the FPS display.");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.Write(Enter(line));
            }
        }
    }
}
