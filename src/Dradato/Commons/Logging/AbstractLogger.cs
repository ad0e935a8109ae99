using System;
using System.IO;

namespace Dradato.Commons.Logging
{
    /// <summary>
    /// Writes lines to a log file whose name holds its start time.
    /// </summary>
    public abstract class AbstractLogger
    {
        public static string MESSAGE_PREFIX = string.Empty;
        public static string FILENAME_PREFIX = "log_";
        public static string EXT = ".log";
        public static string FILENAME_FORMAT = "{0:yyyy-MM-dd_HH-mm-ss}";
        public static string DATE_TIME_LOG_PREFIX_FORMAT = "{0:yyyy-MM-dd HH:mm:ss.fff}";

        protected DateTime applicationStartTime = DateTime.Now;
        protected string filename;

        /// <summary>
        /// Starts the file with a first line, by default the start time.
        /// </summary>
        public virtual void initialize(string initmessage = null)
        {
            logToFile(initmessage ?? string.Format(DATE_TIME_LOG_PREFIX_FORMAT, applicationStartTime));
        }

        protected void logToFile(string msg)
        {
            File.AppendAllText(filename, msg + Environment.NewLine);
        }
    }
}
