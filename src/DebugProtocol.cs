using System;
using System.Windows.Forms;
using WindowsApplication1.Plugin;
using WindowsApplication1.FileTransfers;
using WindowsApplication1.GUI;

namespace ExampleDllProject
{
    // We create a class that inherits PluginInheritClass091
    // PluginInheritClass091 contains all the possible functions in this namespace that can be overwritten to work how we want
    public class DebugProtocol : PluginInheritClass091
    {
        private string messagename_hub = "- RAW:HUB -";
        /// <summary>
        /// Name of the private window that receives hub traffic. It can be changed at runtime with
        /// /changenamehub.
        /// </summary>
        public string MessageNameHub
        {
            get { return messagename_hub; }
            set { messagename_hub = value; }
        }

        private string messagename_user = "- RAW:USER -";
        /// <summary>
        /// Name of the private window that receives peer traffic. It can be changed at runtime with
        /// /changenameuser.
        /// </summary>
        public string MessageNameUser
        {
            get { return messagename_user; }
            set { messagename_user = value; }
        }

        public DebugProtocol()
        {
            name = "Debug Protocol";
            version = "0.3";
        }

        public override void ProcessMessageCommand(bool isMainChat, string command, string param, WindowsApplication1.Message message)
        {
            // All replies to these commands go to the window the command was typed in.
            GUI_HubMessageWindow display = message.MessageWindow;
            // Commands other than the three below are ignored silently.
            switch (command)
            {
                case "help":
                    display.displayText("*** " + Name + " " + PluginVersion);
                    display.displayText("\t/changenamehub\t- Change Plugin Window Name for Hub");
                    display.displayText("\t/changenameuser\t- Change Plugin Window Name for User(s)");
                    break;
                case "changenamehub":
                    // An empty parameter is rejected, so a window name is never blank. Any
                    // non-empty text is accepted as is.
                    if (param.Length >= 1)
                        MessageNameHub = param;
                    else
                        display.displayText("*** Wrong format. Correct format is /changenamehub <Name>");
                    break;
                case "changenameuser":
                    // Same rule as the hub window name: an empty parameter is rejected.
                    if (param.Length >= 1)
                        MessageNameUser = param;
                    else
                        display.displayText("*** Wrong format. Correct format is /changenameuser <Name>");
                    break;
            }
        }

        /// <summary>
        /// Process protocol messages from hub
        /// Rewrite commands which hub sends us
        /// If we return true, it means additional commands else is ignored
        /// </summary>
        public override bool IngoingProtocol_Hub(string command, WindowsApplication1.Connection con)
        {
            // Every incoming hub line is copied before any other handling. The line itself is not
            // altered.
            con.AddPM(MessageNameHub, "Recieve: " + command);

            // Returning false lets the client process the command normally; logging must not
            // swallow traffic.
            return false;
        }

        /// <summary>
        /// Process outgoing protocol messages to hub
        /// Rewrite commands which we send to hub
        /// If we return true, it means additional commands else is ignored
        /// </summary>
        public override bool OutgoingProtocol_Hub(string command, WindowsApplication1.Connection con)
        {
            // ADC commands end in a newline, which is stripped so each logged entry stays on one
            // line. Other protocol commands are logged unchanged.
            if (con.ADC)
                con.AddPM(MessageNameHub, "Send: " + command.Replace("\n", ""));
            else
                con.AddPM(MessageNameHub, "Send: " + command);

            return false;
        }

        /// <summary>
        /// Process protocol messages from user
        /// Rewrite commands user sends us
        /// If we return true, it means additional commands else is ignored
        /// </summary>
        public override bool IngoingProtocol_User(string command, Transfer con)
        {
            // The peer's address and port prefix each line, so traffic from several peers sharing
            // one window can be told apart.
            con.AddPM(MessageNameUser, " [" + con.Address + ":" + con.Port + "] Recieve: " + command);

            return false;
        }

        /// <summary>
        /// Process outgoing protocol messages to user
        /// Rewrite commands which we send to user
        /// If we return true, it means additional commands else is ignored
        /// </summary>
        public override bool OutgoingProtocol_User(string command, Transfer con)
        {
            // Newlines are stripped only for ADC peers, as on the hub side.
            if (con.ADC)
                con.AddPM(MessageNameUser, " [" + con.Address + ":" + con.Port + "] Send: " + command.Replace("\n", ""));
            else
                con.AddPM(MessageNameUser, " [" + con.Address + ":" + con.Port + "] Send: " + command);

            return false;
        }
    }
}
