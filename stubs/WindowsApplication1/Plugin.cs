// Stand-in for the client's plug-in API: the base class that every plug-in derives from, and the
// settings enums it is handed. Not the real client.
using System;
using System.Windows.Forms;
using WindowsApplication1.FileTransfers;
using WindowsApplication1.GUI;
using WindowsApplication1.Settings;

namespace WindowsApplication1.Plugin {
    /// <summary>
    /// Every hook does nothing until a plug-in overrides it; the protocol hooks return false so
    /// the line is handled as usual.
    /// </summary>
    public class PluginInheritClass091 {
        protected string name = "";
        protected string version = "";
        protected GUI_FMDC fmdc;
        private string updateurl = "";

        public string Name {
            get { return this.name; }
        }

        public string PluginVersion {
            get { return this.version; }
        }

        public string UpdateURL {
            get { return this.updateurl; }
            set { this.updateurl = value; }
        }

        /// <summary>
        /// Keeps the main window, which the plug-in reaches through fmdc.
        /// </summary>
        public virtual void Load(GUI_FMDC fmdc) {
            this.fmdc = fmdc;
        }

        public virtual void UnLoad() {
        }

        public virtual void Save() {
        }

        public virtual void ProcessMessageCommand(bool isMainChat, string command, string param, Message message) {
        }

        public virtual bool IngoingProtocol_Hub(string command, Connection con) {
            return false;
        }

        public virtual bool OutgoingProtocol_Hub(string command, Connection con) {
            return false;
        }

        public virtual bool IngoingProtocol_User(string command, Transfer con) {
            return false;
        }

        public virtual bool OutgoingProtocol_User(string command, Transfer con) {
            return false;
        }

        public virtual ToolStripItem[] GetToolbarControls(Setting.TOOLBARS toolbar) {
            return null;
        }

        public virtual ToolStripMenuItem[] GetMenu(Setting.MENU menu) {
            return null;
        }
    }
}

namespace WindowsApplication1.Settings {
    public class Setting {
        /// <summary>
        /// The tool strip a plug-in's buttons go on.
        /// </summary>
        public enum TOOLBARS { MAIN };

        /// <summary>
        /// The menu a plug-in's items go in.
        /// </summary>
        public enum MENU { PLUGINS };
    }
}
