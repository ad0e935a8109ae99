/*
 * Implements the "help" console command, which reads the shared command table of Console.Instance,
 * so the console must have run its Awake before the command executes. With no arguments it returns
 * the listing built by shortInfo; with an argument it looks that word up and returns the found
 * command's own help text.
 */
using System;
using UnityEngine;
using System.Linq;

namespace Dradato.Unity.Debugging.Console.Commands
{

    /// <summary>
    /// Command Provides help about other commands and the command system. 
    /// </summary>
    public class CmdHelp : IConsoleCommand
    {

        public CmdHelp() { }

        public string getCMD()
        {
            return "help";
        }

        public CommandResult execCommand(string[] parameters = null)
        {
            if (parameters == null)
            {
                return new CommandResult(MessageType.Output, this.shortInfo(), this);
            }
            else
            {
                IConsoleCommand cmd;
                // The lookup uses the exact dictionary key, so case matters: "help fps" finds the
                // command, but "help FPS" reports it as not found. Any parameters after the first
                // are ignored.
                if (!Console.Instance.CommandList.TryGetValue(parameters[0], out cmd))
                {
                    return new CommandResult(MessageType.Error, "Command '" + parameters[0] + "' not found!", this);
                }
                return new CommandResult(MessageType.Output, cmd.help(), this);
            }
        }

        public string shortInfo()
        {
            string info = "<b>Welcome to the grid User!</b>\nI am your MCC (Master Control Console) and these are your options:";
            // The keys are copied into an array first, and the listing follows the dictionary's
            // enumeration order.
            string[] commands = Console.Instance.CommandList.Keys.ToArray<string>();
            foreach (string ccc in commands)
            {               
                IConsoleCommand cmd = Console.Instance.CommandList[ccc];
                info += "\n - <b>[" + cmd.getCMD().ToUpper() + "]</b>";
                // The help entry is printed without a description because its shortInfo is this
                // very listing, and calling it here would recurse without end.
                if (ccc != this.getCMD())
                {
                    info += " - " + cmd.shortInfo();
                }
            }
            return info;
        }

        public string help()
        {
            return this.shortInfo();
        }
    }
}
