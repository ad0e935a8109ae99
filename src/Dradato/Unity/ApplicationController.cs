/*
 * Abstract base for the application's central MonoBehaviour, kept reachable through a static
 * instance. Awake stores the instance. Start, once per Awake, keeps the controller and the
 * SystemCanvas alive across scene loads and looks up the LoadingCanvas. Update handles the debug
 * keys. Language changes and idle timeouts are passed on to the current scene controller when it
 * implements the matching interface. The static coroutine helpers start their work through the
 * stored instance, so some controller must have run Awake before they are used.
 */
using System;
using System.Collections;
using Dradato.Commons.Logging;
using Dradato.Unity.Components;
using Dradato.Unity.Debugging;
using Dradato.Unity.Debugging.Console;
using Dradato.Unity.EditorAttributes;
using UnityEngine;
using Dradato.Unity.Scene;

namespace Dradato.Unity
{

    /// <summary>
    /// ExecuteInEditMode makes Awake, Start and Update also run in the editor, so instance is set
    /// there too.
    /// </summary>
    [ExecuteInEditMode]
    [DisallowMultipleComponent]
    public abstract class ApplicationController : MonoBehaviour, IIdleTimeout, ITeaserTimeout {

        /// <summary>
        /// Whichever controller ran Awake last wins.
        /// </summary>
        protected static ApplicationController instance;

        /// <summary>
        /// Awake rewrites this field from the constant, so any value saved in the inspector is
        /// replaced at runtime.
        /// </summary>
        [ReadOnlyInspector]
        public string Unity7MVersion = UNITY7M_VERSION;

        public const string UNITY7M_VERSION = "1.3.9";

        public const string GAME_OBJECT_NAME = "ApplicationController";
        public const string GAME_OBJECT_SYSTEM_CANVAS = "SystemCanvas";
        public const string GAME_OBJECT_CURSOR_CANVAS = "CursorCanvas";
        public const string GAME_OBJECT_LOADING_CANVAS = "LoadingCanvas";

        /// <summary>
        /// Awake resets this flag, so the persistence setup in Start runs once after each Awake.
        /// </summary>
        protected bool isInitialized;

        // active scene controller
        protected AbstractSceneController currentScene;

        // language stuff
        protected string currentLanguage = "en_GB";

        protected GameObject loadingCanvas;

        public static ApplicationController Instance {
            get {
                return instance;
            }
        }

        public string CurrentLanguage {
            get {
                return currentLanguage;
            }
        }

        public AbstractSceneController CurrentSceneController {
            get {
                return currentScene;
            }
            set {
                currentScene = value;
            }
        }

        protected virtual void Awake() {
            isInitialized = false;
            instance = this;
            Unity7MVersion = UNITY7M_VERSION;
        }

        protected virtual void Start() {
            if (!isInitialized) {

                UnityLogger.Instance.log(ApplicationLogger.DebugLevel.All, "ApplicationController - Start");

                // don't destroy ApplicationController as well as the SystemCanvas on scene changes
                DontDestroyOnLoad(this);
                // GameObject.Find only sees active objects, so the SystemCanvas must be active
                // when Start runs.
                DontDestroyOnLoad(GameObject.Find(GAME_OBJECT_SYSTEM_CANVAS));

                isInitialized = true;
            }

            // The LoadingCanvas lookup is retried on each Start until an object with that name is
            // found.
            if (loadingCanvas == null) {
                loadingCanvas = GameObject.Find(GAME_OBJECT_LOADING_CANVAS);
            }
        }

        protected virtual void Update() {
            // backslash (\) key is for the in game log console
            if (Input.GetKeyUp(KeyCode.Backslash)) {
                // The console may not exist, so the toggle is skipped when its instance is null.
                if (Debugging.Console.Console.Instance != null) {
                    Debugging.Console.Console.Instance.toggle();
                }
            }
            // F11 is the key for toggling the fps and mem display.
            else if (Input.GetKeyUp(KeyCode.F11)) {
                // Because this is an else-if, only one of the two keys is handled per frame. The
                // display is looked up by name on every F11 release.
                FPSMEMDisplay fpsMemDisplay = GameObject.Find(GAME_OBJECT_SYSTEM_CANVAS).
                    GetComponent<FPSMEMDisplay>();
                fpsMemDisplay.enabled = !fpsMemDisplay.enabled;
            }
        }

        protected virtual void OnApplicationQuit() {
            UnityLogger.Instance.log(ApplicationLogger.DebugLevel.All, "Application shutdown by user.");
        }


        /// <summary>
        /// Builds a multi-line report from Unity's Application, SystemInfo and Screen values, with
        /// bold rich-text tags around the version labels.
        /// </summary>
        public static string getSystemInfo() {

            string info = Environment.NewLine +
                          "Version [ <b>Unity3d:</b> " + Application.unityVersion +
                          " <b>Unity TELTELIO:</b> " + UNITY7M_VERSION +
                          " <b>Application:</b> " + Application.productName + " " + Application.version + "]" +
                          Environment.NewLine + Environment.NewLine +

                          "OS: " + SystemInfo.operatingSystem +
                          Environment.NewLine + "Device: " + SystemInfo.deviceType +
                          Environment.NewLine + "Processor: " + SystemInfo.processorType +
                          " (x" + SystemInfo.processorCount + ")" + Environment.NewLine +
                          "RAM: " + SystemInfo.systemMemorySize + " MB" + Environment.NewLine +
                          Environment.NewLine +

                          "Resolution: " + Screen.currentResolution.width + "x" +
                          Screen.currentResolution.height + Environment.NewLine +
                          Environment.NewLine +

                          "GPU: " + SystemInfo.graphicsDeviceName + " " + SystemInfo.graphicsDeviceType +
                          Environment.NewLine +
                          "GPU Memory: " + SystemInfo.graphicsMemorySize + " MB" + Environment.NewLine;

            return info;
        }

        /// <summary>
        /// Chain coroutines to avoid nested yield routines which
        /// are less readable than delegate pattern and this is more
        /// readable than callbacks.
        /// 
        /// </summary>
        /// http://forum.unity3d.com/threads/59765-Pass-a-method-as-a-parameter
        public static IEnumerator CoroutineChain(params IEnumerator[] actions) {
            // Each action is started on the static instance and awaited before the next one
            // starts, so the actions run strictly in order.
            foreach (IEnumerator action in actions) {
                yield return instance.StartCoroutine(action);
            }
        }

        /// <summary>
        /// The action runs once, after the delay in scaled game time.
        /// </summary>
        public static IEnumerator CoroutineDelaySeconds(Action action, float delay) {
            yield return new WaitForSeconds(delay);
            action();
        }

        public static IEnumerator CoroutineWaitForSeconds(float time) {
            yield return new WaitForSeconds(time);
        }

        /// <summary>
        /// The action runs on the first step of the enumerator, then one frame passes before the
        /// coroutine ends.
        /// </summary>
        public static IEnumerator CoroutineDoAction(Action action) {
            action();
            yield return 0;
        }

        public virtual void changeLanguage(string localecode) {
            // localecode must not be null, since Equals is called on it. Passing the current code
            // does nothing and notifies no scene.
            if (localecode.Equals(currentLanguage)) {
                return;
            }

            currentLanguage = localecode;

            // The language is stored even when the scene is not ILocalable, so CurrentLanguage
            // always reflects the last change.
            if (currentScene != null && currentScene is ILocalable) {
                ( ( ILocalable ) currentScene ).changeLanguage(localecode);
            }
        }

        public void idleTimeoutReached() {
            // An is-check is false for null, so no scene means nothing happens.
            if (currentScene is IIdleTimeout) {
                ( ( IIdleTimeout ) currentScene ).idleTimeoutReached();
            }
        }

        public void idleTimeoutStop() {
            if (currentScene is IIdleTimeout) {
                ( ( IIdleTimeout ) currentScene ).idleTimeoutStop();
            }
        }

        /// <summary>
        /// The teaser hooks are empty here, and only subclasses that override them react.
        /// </summary>
        public virtual void teaserTimeoutReached() {
            
        }

        public virtual void teaserTimeoutStop() {
            
        }
    }
}
