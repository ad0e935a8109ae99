using System;
using UnityEngine;

namespace Dradato.Unity.Debugging.Console.Commands
{

    /// <summary>
    /// Command Gets or set max FPS of the application.
    /// </summary>
    public class CmdFps : IConsoleCommand
    {
        /// <summary>
        /// Initiates the command.
        /// </summary>
        public CmdFps() { }

        /// <summary>
        /// Gets the command word.
        /// </summary>
        /// <returns>The command.</returns>
        public string getCMD()
        {
            return "fps";
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <returns>The command.</returns>
        /// <param name="parameters"><see cref="IConsoleCommand"/></param>
        public CommandResult execCommand(string[] parameters = null)
        {
            // Without parameters this reports Application.targetFrameRate, the frame-rate cap, not
            // the measured frame rate.
            if (parameters == null)
            {
                return new CommandResult(MessageType.Output, "Current FPS is: " + Application.targetFrameRate.ToString(), this);
            }
            else
            {
                // Int32.Parse throws on text such as "abc" or on values outside the int range;
                // both are caught and reported without changing the cap.
                try
                {
                    // Negative values such as -1 parse fine and are passed straight to Unity, as
                    // the usage text suggests.
                    Application.targetFrameRate = Int32.Parse(parameters[0]);
                }
                catch (System.Exception)
                {
                    return new CommandResult(MessageType.Error, "wrong argument: " + parameters[0], this);
                }
                return new CommandResult(MessageType.Output, "Set Max FPS to: " + Application.targetFrameRate.ToString(), this);
            }
        }

        /// <summary>
        /// Provides a coloumn list of commands.
        /// </summary>
        /// <returns>The command list.</returns>
        public string shortInfo()
        {
            return "Shows or Changes the Max FPS.";
        }

        /// <summary>
        /// Extended List of commands some more details.
        /// </summary>
        /// <returns>The command list.</returns>
        public string help()
        {
            return "<b>USAGE: " + this.getCMD().ToUpper() + " [newdmaxfps or -1]</b>\n"
                + this.shortInfo();
        }
    }
}
