using UnityEngine;
using Dradato.Commons.Logging;

namespace Dradato.Unity.Debugging.Console.Commands
{
    /// <summary>
    /// Command Changes validation Leavel on commiting console commands.
    /// </summary>
    public class CmdDlvl : IConsoleCommand
    {
        /// <summary>
        /// Initiates the command.
        /// </summary>
        public CmdDlvl() { }

        /// <summary>
        /// Gets the command word.
        /// </summary>
        /// <returns>The command.</returns>
        public string getCMD()
        {
            return "dlvl";
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <returns>The command.</returns>
        /// <param name="parameters"><see cref="IConsoleCommand"/></param>
        public CommandResult execCommand(string[] parameters = null)
        {
            // Parameters are null when nothing follows the command word, never an empty array, so
            // parameters[0] always exists in the else branch.
            if (parameters == null)
            {
                return new CommandResult(MessageType.Output, "Current Debug Level is: " + ApplicationLogger.CurrentDebugLevel.ToString(), this);
            }
            else
            {
                // Any exception from parsing the level is reported as an unknown level, and the
                // current level is left as it was.
                try
                {
                    // Only the first word is used; further parameters are ignored.
                    ApplicationLogger.setCurrentDebugLevel(parameters[0]);
                }
                catch (System.Exception)
                {
                    return new CommandResult(MessageType.Error, "No Debug Level: " + parameters[0], this);
                }
                return new CommandResult(MessageType.Output, "Set Current Debug Level to: " + ApplicationLogger.CurrentDebugLevel.ToString(), this);
            }
        }

        /// <summary>
        /// Provides a coloumn list of commands.
        /// </summary>
        /// <returns>The command list.</returns>
        public string shortInfo()
        {
            return "Shows or Changes the Debug Level.";
        }

        /// <summary>
        /// Extended List of commands some more details.
        /// </summary>
        /// <returns>The command list.</returns>
        public string help()
        {
            // The listed names come from the DebugLevel enum, so renaming a member changes the
            // help text as well.
            return "<b>USAGE: " + this.getCMD().ToUpper() + " [newdebuglevel]</b>\n"
                + this.shortInfo() + "\n"
                + " Debug level can be:\n"
                + " - " + ApplicationLogger.DebugLevel.Off + "\n"
                + " - " + ApplicationLogger.DebugLevel.Error + "\n"
                + " - " + ApplicationLogger.DebugLevel.Warning + "\n"
                + " - " + ApplicationLogger.DebugLevel.Info + "\n"
                + " - " + ApplicationLogger.DebugLevel.Verbose;
        }
    }
}
