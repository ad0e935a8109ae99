using System;

namespace Dradato.Unity.Debugging.Console
{

    /// <summary>
    /// This class has all informations which come from a command return.
    /// </summary>
    public class CommandResult
    {
        /// <summary>
        /// Set once in the constructor and never changed; the console writes Error results in red,
        /// Output results in its output color, and Command results as a command echo.
        /// </summary>
        private MessageType messageType;

        private string message;

        /// <summary>
        /// The command that produced this result; the console itself only reads Type and Message.
        /// </summary>
        private IConsoleCommand command;

        /// <summary>
        /// Initiates a new instance of the class.
        /// </summary>
        /// <param name="messageType">The <see cref="MessageType"/> of the Message.</param>
        /// <param name="message">The message of the command result.</param>
        /// <param name="cmd">The command who creates the message.</param>
        public CommandResult(MessageType messageType, string message, IConsoleCommand cmd)
        {
            // No argument is checked; a null message ends up written as an empty line by the
            // console.
            this.messageType = messageType;
            this.message = message;
            this.command = cmd;
        }

        /// <summary>
        /// Gets the message type.
        /// </summary>
        /// <value>The type.</value>
        public MessageType Type
        {
            get
            {
                return this.messageType;
            }
        }

        /// <summary>
        /// Gets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message
        {
            get
            {
                return this.message;
            }
        }

        /// <summary>
        /// Gets the console command.
        /// </summary>
        /// <value>The console command.</value>
        public IConsoleCommand Command
        {
            get
            {
                return this.command;
            }
        }
    }
}
