/*
 * Implements the "info" console command, which ignores any arguments and always returns the text
 * from ApplicationController.getSystemInfo as normal output.
 */
using System;
using UnityEngine;

namespace Dradato.Unity.Debugging.Console.Commands
{
    public class CmdInfo : IConsoleCommand
    {
        public CmdInfo() { }

        public string getCMD()
        {
            return "info";
        }

        public CommandResult execCommand(string[] parameters = null)
        {
            return new CommandResult(MessageType.Output, ApplicationController.getSystemInfo(), this);
        }

        public string shortInfo()
        {
            return "Shows the System info.";
        }

        public string help()
        {
            return this.shortInfo();
        }
    }
}
