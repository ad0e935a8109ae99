namespace Dradato.Unity.Debugging.Console
{
    /// <summary>
    /// The kinds of line the console writes.
    /// </summary>
    public enum MessageType
    {
        Command,
        Error,
        Output
    }

    /// <summary>
    /// A command of the in-game console: the word that calls it, what it does and its help.
    /// </summary>
    public interface IConsoleCommand
    {
        string getCMD();
        CommandResult execCommand(string[] parameters = null);
        string shortInfo();
        string help();
    }
}
