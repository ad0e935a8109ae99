/*
 * Extends ApplicationLogger so that messages reach the Unity editor log, the in-game Console and a
 * log file. Instance lazily creates the shared logger after setting the AbstractLogger prefixes.
 * The editor helpers write to Debug.Log, Debug.LogWarning or Debug.LogError only in builds where
 * the conditional symbols are defined. log filters messages by the current debug level, drops
 * levels ordered above Verbose, and forwards everything else to the Console and to logToFileWin.
 */
using System;
using System.Diagnostics;
using Dradato.Unity.Debugging.Console;
using UnityEngine;
using Dradato.Commons.Logging;

namespace Dradato.Unity.Debugging
{
    public class UnityLogger : ApplicationLogger
    {

        public new static UnityLogger Instance
        {
            get
            {
                // The prefixes are assigned before construction, so they are already set when the
                // instance is built.
                if (ApplicationLogger.instance == null)
                {
                    // Unity LOG Messages are renamed explicitly for TELTELIO
                    AbstractLogger.MESSAGE_PREFIX = "Unity7M_";

                    // Log file name prefix.
                    AbstractLogger.FILENAME_PREFIX = "Unity7M_";

                    // create instance of Common.Logger
                    ApplicationLogger.instance = new UnityLogger();
                }
                // If the shared instance was created as a different ApplicationLogger type, this
                // cast throws InvalidCastException.
                return (UnityLogger)instance;
            }
        }

        public static void editorLog(string msg)
        {
            UnityLogger.logUnityEditor(DebugLevel.EditorLog, msg);
        }

        public static void editorError(string msg)
        {
            UnityLogger.logUnityEditor(DebugLevel.EditorError, msg);
        }

        public static void editorWarning(string msg)
        {
            UnityLogger.logUnityEditor(DebugLevel.EditorWarning, msg);
        }

        /// <summary>
        /// Calls to this method are compiled away unless one of these symbols is defined. In other
        /// builds, editorLog, editorError and editorWarning do nothing.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        [Conditional("UNITY_EDITOR_64")]
        protected static void logUnityEditor(DebugLevel lvl, string msg)
        {
            String colorTagEnd = String.Empty;
            String colortag = String.Empty;
            if (lvl == DebugLevel.Warning || lvl == DebugLevel.EditorWarning)
            {
                colortag = "<color=#ffa500ff>";
                colorTagEnd = "</color>";
            }
            else if (lvl == DebugLevel.Error || lvl == DebugLevel.EditorError)
            {
                colortag = "<color=#ff0000ff>";
                colorTagEnd = "</color>";
            }
            // Only the level tag is coloured; the message body is coloured separately below.
            string str = "[ST4U] " + colortag + "[" + lvl.ToString().ToUpper() + "] " + colorTagEnd;
            // marks log verbose messages just for simpler eye capturing :)
            if (lvl >= DebugLevel.Verbose)
            {
                // Levels ordered at or above Verbose in the enum get a blue message body.
                str += "<color=#0090ffff>" + msg + "</color>";
            }
            else
            {
                str += msg;
            }
            if (lvl == DebugLevel.Error || lvl == DebugLevel.EditorError)
            {
                UnityEngine.Debug.LogError(str);
            }
            else if (lvl == DebugLevel.Warning || lvl == DebugLevel.EditorWarning)
            {
                UnityEngine.Debug.LogWarning(str);
            }
            else
            {
                UnityEngine.Debug.Log(str);
            }
        }

        [Conditional("UNITY_EDITOR")]
        [Conditional("UNITY_5")]
        [Conditional("UNITY_STANDALONE_WIN")]
        protected void logUnityIngame(DebugLevel lvl, string msg)
        {
            // Before the Console has run its Awake, the in-game copy of the message is dropped.
            if (Console.Console.Instance != null)
            {
                Console.Console.Instance.log(lvl, msg);
            }
        }

        public override void log(DebugLevel lvl, string msg)
        {
            // Level All bypasses the filter. Any other level is dropped when logging is Off or
            // when that level is ordered above the current level.
            if (lvl != DebugLevel.All)
            {
                if (ApplicationLogger.currentDebugLevel == DebugLevel.Off || ApplicationLogger.currentDebugLevel < lvl) // if log is not off && is message level is equal or lower than configured level
                {
                    return;
                }
            }
            // Any level ordered above Verbose stops here and reaches neither the console nor the
            // file.
            if (lvl > DebugLevel.Verbose) // exclude editor messages
            {
                return;
            }
            this.logUnityIngame(lvl, msg);
            logToFileWin(lvl, msg);
        }

    }

}
