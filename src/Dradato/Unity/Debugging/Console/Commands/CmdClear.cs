using System;
using UnityEngine;

namespace Dradato.Unity.Debugging.Console.Commands
{
    /// <summary>
    /// Command Cleas the Console Output Field.
    /// </summary>
    public class CmdClear : IConsoleCommand
    {
        /// <summary>
        /// Initiates the command.
        /// </summary>
        public CmdClear() { }

        /// <summary>
        /// Gets the command word.
        /// </summary>
        /// <returns>The command.</returns>
        public string getCMD()
        {
            return "clear";
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <returns>The command.</returns>
        /// <param name="parameters"><see cref="IConsoleCommand"/></param>
        public CommandResult execCommand(string[] parameters = null)
        {
            // Returns null on purpose: the console writes nothing for a null result, so the
            // freshly cleared output keeps only its ready line.
            Console.Instance.clear();
            return null;
        }

        /// <summary>
        /// Provides a coloumn list of commands.
        /// </summary>
        /// <returns>The command list.</returns>
        public string shortInfo()
        {
            return "Clears the console window.";
        }

        /// <summary>
        /// Extended List of commands some more details.
        /// </summary>
        /// <returns>The command list.</returns>
        public string help()
        {
            return this.shortInfo();
        }
    }
}
