using System;
using System.IO;

namespace Dradato.Commons.Logging
{
    /// <summary>
    /// The application's log: messages up to the current debug level go to the log file under
    /// DATA/logs/.
    /// </summary>
    public class ApplicationLogger : AbstractLogger
    {
        /// <summary>
        /// A message passes while its level is not above the current one; All always passes.
        /// The editor levels reach neither the console nor the file.
        /// </summary>
        public enum DebugLevel
        {
            All = -1,
            Off = 0,
            Error = 1,
            Warning = 2,
            Info = 3,
            Verbose = 4,
            EditorLog = 5,
            EditorWarning = 6,
            EditorError = 7
        }

        public const string LOG_DIR = "DATA/logs/";

        protected static ApplicationLogger instance;
        protected static DebugLevel currentDebugLevel = DebugLevel.Info;

        protected ApplicationLogger()
        {
            Directory.CreateDirectory(LOG_DIR);
            filename = LOG_DIR + FILENAME_PREFIX + string.Format(FILENAME_FORMAT, applicationStartTime) + EXT;
        }

        public static ApplicationLogger Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ApplicationLogger();
                }
                return instance;
            }
        }

        public static DebugLevel CurrentDebugLevel
        {
            get { return currentDebugLevel; }
        }

        public static void setCurrentDebugLevel(int level)
        {
            currentDebugLevel = (DebugLevel)level;
        }

        /// <summary>
        /// Takes a level's name in any case; throws on a name that is no level.
        /// </summary>
        public static void setCurrentDebugLevel(string level)
        {
            DebugLevel lvl = (DebugLevel)Enum.Parse(typeof(DebugLevel), level, true);
            if (!Enum.IsDefined(typeof(DebugLevel), lvl))
            {
                throw new ArgumentException("No debug level: " + level);
            }
            currentDebugLevel = lvl;
        }

        public virtual void log(DebugLevel lvl, string msg)
        {
            if (lvl != DebugLevel.All && (currentDebugLevel == DebugLevel.Off || currentDebugLevel < lvl))
            {
                return;
            }
            if (lvl > DebugLevel.Verbose)
            {
                return;
            }
            logToFileWin(lvl, msg);
        }

        public void error(string msg)
        {
            log(DebugLevel.Error, msg);
        }

        public void warning(string msg)
        {
            log(DebugLevel.Warning, msg);
        }

        public void logToFileWin(DebugLevel lvl, string msg)
        {
            logToFile(string.Format(DATE_TIME_LOG_PREFIX_FORMAT, DateTime.Now) + " " + MESSAGE_PREFIX + "[" + lvl.ToString().ToUpper() + "] " + msg);
        }
    }
}
