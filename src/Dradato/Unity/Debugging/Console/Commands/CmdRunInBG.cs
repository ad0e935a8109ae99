/*
 * Implements the "runinbg" console command for Unity's Application.runInBackground flag. With no
 * arguments it reports the flag; with an argument it sets the flag and then reports the value read
 * back.
 */
using System;
using UnityEngine;
using Dradato.Commons.Logging;

namespace Dradato.Unity.Debugging.Console.Commands
{
    public class CmdRunInBG : IConsoleCommand
    {
        public CmdRunInBG() { }

        public string getCMD()
        {
            return "runinbg";
        }

        public CommandResult execCommand(string[] parameters = null)
        {
            // This stays "Off" unless the flag reads true, so the reported text reflects the flag
            // itself rather than the argument given.
            string currentMode = "Off";
            if (parameters == null)
            {
                if (Application.runInBackground)
                {
                    currentMode = "On";
                }
                return new CommandResult(MessageType.Output, "Run In Background is : <b>" + currentMode + "</b>", this);
            }
            else
            {
                // Only "y" in either case turns the flag on; any other first argument, including
                // "yes" or "on", turns it off. For example, "runinbg YES" sets it to false.
                if (parameters[0].ToLower() == "y")
                {
                    // The warning is logged at level All, which UnityLogger.log passes through
                    // whatever the current debug level is.
                    ApplicationLogger.Instance.log(ApplicationLogger.DebugLevel.All, "<color=#ffa500ff><b>WARNING: 'Run In Background' is now ON.</b> This can cause instability and unforeseeable behaviour.</color>");
                    Application.runInBackground = true;
                }
                else
                {
                    Application.runInBackground = false;
                }
                if (Application.runInBackground)
                {
                    currentMode = "On";
                }
                return new CommandResult(MessageType.Output, "Set 'Run In Background' to: " + currentMode, this);
            }
        }

        public string shortInfo()
        {
            return "Toggles if the application can run in background or shows the current state.";
        }

        public string help()
        {
            return "<b>USAGE: " + this.getCMD().ToUpper() + " [y/n]</b>\n"
                + this.shortInfo() + "\n"
                + "<b>WARNING:</b>\n"
                + "Turning 'Run In Background' On can cause instability and unforeseeable behaviour.";
        }
    }
}
