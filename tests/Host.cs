using System;
using System.Windows.Forms;
using WindowsApplication1;
using WindowsApplication1.FileTransfers;
using WindowsApplication1.GUI;
using WindowsApplication1.Plugin;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ExampleDllProject.Tests {
    /// <summary>
    /// Joins a plug-in to a main window, a hub and a peer, as the client does.
    /// </summary>
    internal class Host {
        public GUI_FMDC Window = new GUI_FMDC();
        public Connection Hub;
        public Transfer Peer;

        public Host(bool adc) {
            this.Hub = new Connection(this.Window, adc);
            this.Peer = new Transfer(this.Hub, "127.0.0.1", 1412);
        }

        public T Load<T>(T plugin) where T : PluginInheritClass091 {
            plugin.Load(this.Window);
            return plugin;
        }

        /// <summary>
        /// Types /command param in main chat, or in the private window of nick.
        /// </summary>
        public void Type(PluginInheritClass091 plugin, string command, string param, string nick = null) {
            GUI_HubMessageWindow window = nick == null ? this.Hub.MainChatWindow : this.Hub.GetPM(nick);
            plugin.ProcessMessageCommand(nick == null, command, param, new WindowsApplication1.Message(this.Hub, window, nick == null));
        }

        public string MainChat {
            get { return Shown(this.Hub.MainChatWindow); }
        }

        public string PM(string nick) {
            return Shown(this.Hub.GetPM(nick));
        }

        private static string Shown(Form window) {
            return window.Controls[0].Text;
        }
    }
}
