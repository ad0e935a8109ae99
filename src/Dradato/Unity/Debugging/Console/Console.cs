using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Dradato.Unity.Debugging.Console.Commands;
using Dradato.Commons.Logging;

namespace Dradato.Unity.Debugging.Console
{
    /// <summary>
    /// This class provides an InGame Console while the game runs. 
    /// You can enter commands which can manupilate the application or show property values.
    /// <remarks>
    /// Toggle visibility with the ^ KeyCode.
    /// </remarks>
    /// <code>
    /// <![CDATA[
    /// 	<Canvas width="1280" height="720">
    ///		<!-- Panel for Console -->
    ///		<imegname:Panel  name="ConsolePanel" width="1280" height="720" bgColor="FF000080" x="0" y="0" visible="false">
    ///			<!-- A Label to describe this panel (headlineComponent) -->
    ///			<imgname:Text name="ConsoleHeadLine" x="10" y="10" width="1050" height="60" textcolor="FFFFFFFF" fontsize="24"/>
    ///			<!--  Textarea to contain the console output (outputComponent) -->
    ///			<imgname:Text name="ConsoleOutput" contolName="FillArea" x="10" y="80" width="1260" height="550" textcolor="FFFFFFFF"/>
    ///			<!-- Input Child -->
    ///			<imgname:Text name="ConsolePlaceholder" x="10px" y="700" width="1000" height="40" textcolor="FFFFFFFF" fontsize="24" alignment="LowerLeft"/>
    ///			<imgname:Text name="ConsoleInput" x="10px" y="700" width="1260" height="40" textcolor="000000FF" xalign="Left" yalign="Bottom" fontsize="24">
    ///				<imgname:Text>Console-Input-Field:</imgname:Text>
    ///			</imgname:Text>
    ///		</imgname:Panel>
    ///	</imegname:Canvas>    
    /// ]]>
    /// </code>
    /// <para>
    /// The Console requires an image element and three additional text elements. 
    /// Also the Panel and all child elemnts have to be hidden in editor using the active false attribute value.
    /// </para>
    /// </summary>
    [HelpURL("https://docs.example/wiki/Unity_InGame_Console")]
    [DisallowMultipleComponent]
    public class Console : MonoBehaviour
    {
        /// <summary>
        /// Name of the Panel GameObject containing the whole console GUI system.
        /// </summary>
        public const String GAME_OBJECT_NAME = "ConsolePanel";

        // Output text color tags
        private const String COLOR_TAG_WARNING = "<color=#ffa500ff>";
        /// <summary>
        /// Must be closed with a matching closing color tag so rich text does not spill into later
        /// lines.
        /// </summary>
        private const String COLOR_TAG_ERROR = "<color=#ff0000ff>";
        private const String COLOR_TAG_ALL = "<color=#55a1ff>";

        // How many commands should tbe remembered
        private const int MAX_COMMAND_HISTORY = 20;

        // Instance of this singleton
        private static Console instance;

        /// <summary>
        /// The headline Component.Text
        /// </summary>
        public Text headlineComponent;

        /// <summary>
        /// The output component where all message are listed.
        /// </summary>
        public Text outputComponent;

        /// <summary>
        /// The input component.
        /// </summary>
        public InputField inputComponent;

        /// <summary>
        /// This is the commandList where all available commands are listed.
        /// <seealso cref="IConsoleCommand"/>
        /// </summary>
        private Dictionary<String, IConsoleCommand> commandList;

        // Is the console visibile and displayed to the user?
        private bool isVisible;

        // a flag that indicates a command should be executed.
        private bool executeNow;

        // a flag that indicates an auto complete (press of TABULATOR KEY) action triggers auto complete function.
        private bool completeNow;

        // List of recent command input
        private List<String> commandHistory;

        // History position of the recent command input
        private int historyPosition;

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        /// <value>The instance.</value>
        public static Console Instance
        {
            get
            {
                return Console.instance;
            }
        }

        public Dictionary<String, IConsoleCommand> CommandList
        {
            get
            {
                return this.commandList;
            }
        }

        /// <summary>
        /// Initial function of the console instance.
        /// </summary>
        protected void Awake()
        {
            // The last Awake wins; Instance is null until some Console has woken up.
            Console.instance = this;
            this.init();
            // clear runs before hide because hide deactivates the object.
            this.clear();
            this.hide();
        }

        /// <summary>
        /// Frame Update function.
        /// </summary>
        protected void Update()
        {
            // Read before the input is cleared, so the command text is still there when it is
            // executed.
            String currentInput = this.inputComponent.text;
            // Trims the output every frame, before new text is written.
            this.cutObsoleteText();

            // handle input
            if (this.executeNow)
            {
                this.execCommand(currentInput);
                // Clearing and refocusing keeps the field ready for the next command without a
                // click.
                this.inputComponent.text = String.Empty;
                this.inputComponent.Select();
                this.inputComponent.ActivateInputField();
                this.executeNow = false;
            }

            // hanlde tab key
            if (this.completeNow)
            {
                this.autoComplete(currentInput);
                this.completeNow = false;
            }

        }

        /// <summary>
        /// Keys are only recorded here; commands run in Update, and the two are linked by the
        /// executeNow and completeNow flags.
        /// </summary>
        protected void OnGUI()
        {
            Event e = Event.current;
            if (e.isKey && e.type == EventType.keyDown)
            {
                if (this.isVisible)
                {
                    // Return on an empty field is ignored, so blank commands never reach the
                    // history.
                    if (this.inputComponent.text != String.Empty && e.keyCode == KeyCode.Return)
                    {
                        this.executeNow = true;
                    }
                    else if (e.keyCode == KeyCode.UpArrow && commandHistory.Count > 0)
                    {
                        // Up steps back in history; getHistoryEntry wraps from the first entry to
                        // the last.
                        this.inputComponent.text = this.getHistoryEntry(this.historyPosition - 1);
                    }
                    else if (e.keyCode == KeyCode.DownArrow && commandHistory.Count > 0)
                    {
                        this.inputComponent.text = this.getHistoryEntry(this.historyPosition + 1);
                    }
                    else if (e.keyCode == KeyCode.Tab)
                    {
                        this.completeNow = true;
                    }
                } 
            }
        }

        /// <summary>
        /// Initiates variables and all console command instances.
        /// </summary>
        private void init()
        {
            //
            // Texterfelder füllen
            //
            this.headlineComponent.text = "<b>Console - Unity TELTELIO - " + Application.productName + "</b> v." + Application.version;
            // Needed because every output line carries rich-text color and bold tags.
            this.outputComponent.supportRichText = true;

            // init command history
            this.commandHistory = new List<String>();
            // -1 means no position yet; addToHistory sets it to Count, one past the newest entry.
            this.historyPosition = -1;

            // init available commands
            commandList = new Dictionary<String, IConsoleCommand>();
            // Registration order is the order help lists the commands; a duplicate command word
            // would throw on Add.
            addCommand(new CmdClear());
            addCommand(new CmdDlvl());
            addCommand(new CmdHelp());
            addCommand(new CmdInfo());
            addCommand(new CmdFps());
            addCommand(new CmdRunInBG());
        }

        /// <summary>
        /// Execs the commands.
        /// </summary>
        /// <param name="cmd">Cmd.</param>
        private void execCommand(String cmd)
        {
            // trim spaces
            cmd = cmd.Trim();

            // add used input to history list
            this.addToHistory(cmd);

            // write command input to console output field
            this.writeln(MessageType.Command, cmd);

            // split cmd from parameters
            string[] cmdStrings = cmd.Split(new Char[] { ' ' });
            // check command
            if (!this.commandList.ContainsKey(cmdStrings[0]))
            {
                // Unknown commands are still echoed and kept in history, which happens above this
                // check.
                writeln(MessageType.Error, "Command '" + cmdStrings[0] + "' not found!");
                return;
            }

            // get parametes
            String[] parameters = null;
            // Runs of spaces give empty strings: "fps  30" yields the parameters "" and "30", so
            // the first one is empty.
            if (cmdStrings.Length > 1)
            {
                parameters = new String[cmdStrings.Length - 1];
                for (int iii = 1; iii < cmdStrings.Length; iii++)
                {
                    parameters[iii - 1] = cmdStrings[iii];
                }
            }
            // ececute command
            CommandResult result = this.commandList[cmdStrings[0]].execCommand(parameters);
            // A null result means the command wrote its own output or has nothing to say.
            if (result != null)
            {
                this.writeln(result.Type, result.Message);
            }
        }

        /// <summary>
        /// Finds the largest substring match of two strings,
        /// used in auto complete function. 
        /// </summary>
        /// <param name="str1">String one</param>
        /// <param name="str2">String two</param>
        private string findLargestSubStringMatch(String str1, String str2)
        {
            String sub = String.Empty;
            // Compares only the common prefix; for "dlvl" and "dump" the result is "d".
            int maxLength = Mathf.Min(str1.Length, str2.Length);
            for (int iii = 0; iii < maxLength; iii++)
            {
                if (str1[iii] == str2[iii])
                {
                    sub = sub + str1[iii];
                }
                else
                {
                    return sub;
                }
            }
            return sub;
        }

        /// <summary>
        /// Auto complete function for the input.
        /// </summary>
        /// <param name="cmd">Command.</param>
        private void autoComplete(String cmd)
        {
            List<String> cmds = new List<String>(this.commandList.Keys);
            String longestCmdString = null;
            // find matches
            for (int iii = (cmds.Count - 1); iii > -1; iii--)
            {
                // StartsWith is case sensitive and culture aware; an empty input matches every
                // command.
                if (!cmds[iii].StartsWith(cmd))
                {
                    cmds.RemoveAt(iii);
                }
                else if (longestCmdString == null)
                {
                    longestCmdString = cmds[iii];
                }
                else
                {
                    longestCmdString = this.findLargestSubStringMatch(longestCmdString, cmds[iii]);
                }
            }

            // no matches found
            if (cmds.Count == 0)
            {
                return;
            }
            // if there is only one match -> take the whole match as string
            else if (cmds.Count == 1)
            {
                this.inputComponent.text = cmds[0];
            }
            else
            {
                // With several matches the field is filled only up to their shared prefix, e.g.
                // "fps" and "fpsx" give "fps".
                this.inputComponent.text = longestCmdString;
            }
        }

        /// <summary>
        /// Adds an entry to the command history list.
        /// </summary>
        /// <param name="cmd">The command.</param>
        private void addToHistory(String cmd)
        {
            // Duplicates are kept; the same command typed twice fills two slots.
            this.commandHistory.Add(cmd);
            // cut if list gets too long
            if (this.commandHistory.Count > MAX_COMMAND_HISTORY)
            {
                this.commandHistory.RemoveAt(0);
            }
            // update the history pointer
            this.historyPosition = this.commandHistory.Count;
        }

        /// <summary>
        /// Gets the history entry of the given index if possible.
        /// </summary>
        /// <returns>The history entry.</returns>
        /// <param name="index">Index.</param>
        private String getHistoryEntry(int index)
        {
            // Wraps in both directions: past the end goes to index 0 and below 0 goes to the last
            // entry.
            if (index >= this.commandHistory.Count)
            {
                index = 0; // reset pointer
            }
            else if (index < 0)
            {
                index = this.commandHistory.Count - 1; // reset pointer
            }
            this.historyPosition = index;
            return this.commandHistory[this.historyPosition];
        }

        /// <summary>
        /// This methode can be used to provide an own command.
        /// Add a command to the console which can then be executed when the console is running.
        /// <code>
        /// <![CDATA[
        /// ConsoleInstance.addCommand(new MyOwnCommand());        
        /// ]]>        
        /// </code>
        /// </summary>
        /// <param name="cmd">Instance of the command with the implemented <see cref="IConsoleCommand"/> interface.</param>
        public void addCommand(IConsoleCommand cmd)
        {
            // Dictionary.Add throws if a command word is already registered.
            this.commandList.Add(cmd.getCMD(), cmd);
        }

        /// <summary>
        /// Is invoked when user input value changes in the console input text component.
        /// </summary>
        /// <param name="value">The new input value as string.</param>
        public void OnInputValueChanged(String value)
        {
            // Strips the ^ character, presumably the key that toggles the console, so it never
            // stays in the input; value is not used.
            string inputs = this.inputComponent.text.Replace("^", string.Empty);
            this.inputComponent.text = inputs;
        }

        /// <summary>
        /// Toggles visibility between hide and show.
        /// </summary>
        public void toggle()
        {
            if (this.isVisible)
            {
                this.hide();
            }
            else
            {
                this.show();
            }
        }

        /// <summary>
        /// Forces the console to be visible to the user.
        /// </summary>
        public void show()
        {
            this.isVisible = true;
            // Deactivating the object also stops Update and OnGUI, so no keys are handled while it
            // is hidden.
            this.gameObject.SetActive(true);
            this.inputComponent.Select();
            this.inputComponent.ActivateInputField();
        }

        /// <summary>
        /// Forces the console to be invisible to the user.
        /// </summary>
        public void hide()
        {
            this.isVisible = false;
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// Cuts the console output if the text exceeds a number of max chars.
        /// <remarks>This prevents the application of blowing up.</remarks>
        /// </summary>
        private void cutObsoleteText()
        {
            // Drops whole lines from the top until at most 15000 characters remain; if no newline
            // is left, IndexOf gives -1 and Substring(0) removes nothing, so the loop never ends.
            while (this.outputComponent.text.Length > 15000)
            {
                int index = this.outputComponent.text.IndexOf("\n");
                this.outputComponent.text = this.outputComponent.text.Substring(index + "\n".Length);
            }
        }

        /// <summary>
        /// Logs a message from the commons.logging api.
        /// </summary>
        /// <param name="level">Debug level of the log entry.</param>
        /// <param name="msg">The message of the log entry.</param>
        public void log(ApplicationLogger.DebugLevel level, string msg)
        {
            // Example: Warning with "x" becomes "<b>[WARNING]</b>: x", wrapped in orange.
            string prefix = "<b>[" + level.ToString().ToUpper() + "]</b>: ";
            string str = prefix + msg;
            if (level == ApplicationLogger.DebugLevel.Warning)
            {
                str = COLOR_TAG_WARNING + str + "</color>";
            }
            else if (level == ApplicationLogger.DebugLevel.Error)
            {
                str = COLOR_TAG_ERROR + str + "</color>";
            }
            else if (level == ApplicationLogger.DebugLevel.All)
            {
                str = COLOR_TAG_ALL + str + "</color>";
            }
            // Log lines are appended directly and are trimmed later by cutObsoleteText.
            this.outputComponent.text += str + "\n";
        }

        /// <summary>
        /// Writes a message line to the console with a certain
        /// message type.
        /// </summary>
        /// <param name="type">The <see cref="MessageType">message type</see>.</param>
        /// <param name="msg">The text to be displayed.</param>
        public void writeln(MessageType type, String msg)
        {
            // Any other message type writes nothing.
            if (type == MessageType.Command)
            {
                this.outputComponent.text += "<b>[CMD]:</b> " + msg + "\n";
            }
            else if (type == MessageType.Error)
            {
                this.outputComponent.text += COLOR_TAG_ERROR + "<b>[CMD ERROR]:</b> " + msg + "</color>\n";
            }
            else if (type == MessageType.Output)
            {
                this.outputComponent.text += COLOR_TAG_ALL + msg + "</color>\n";
            }

        }

        /// <summary>
        /// Clears the whole console output.
        /// </summary>
        public void clear()
        {
            // Replaces all output, history of lines included; the command history is not touched.
            this.outputComponent.text = COLOR_TAG_ALL + "<b> >> READY</b></color>\n";
        }
    }
}
