// Stand-in for the client's windows: the main window and its chat windows. Not the real client.
using System;
using System.Windows.Forms;

namespace WindowsApplication1.GUI {
    /// <summary>
    /// The main window: an MDI container with a tool strip and a menu for the plug-ins, and a
    /// strip of tabs, one for each open window.
    /// </summary>
    public class GUI_FMDC : Form {
        public ToolStrip ToolBar = new ToolStrip();
        public ToolStrip WindowTabs = new ToolStrip();

        public GUI_FMDC() {
            this.Text = "WindowsApplication1";
            this.IsMdiContainer = true;
            this.Size = new System.Drawing.Size(800, 600);
            this.MainMenuStrip = new MenuStrip();
            this.WindowTabs.Dock = DockStyle.Bottom;
            this.Controls.Add(this.WindowTabs);
            this.Controls.Add(this.ToolBar);
            this.Controls.Add(this.MainMenuStrip);
        }

        /// <summary>
        /// The MDI area behind the windows takes the background colour too, so a change shows.
        /// </summary>
        protected override void OnBackColorChanged(EventArgs e) {
            base.OnBackColorChanged(e);
            foreach (Control control in this.Controls) {
                if (control is MdiClient) { control.BackColor = this.BackColor; }
            }
        }

        /// <summary>
        /// Adds a tab that brings the form forward; it goes away when the form closes.
        /// </summary>
        public void addWindowTab(string name, Form form) {
            ToolStripButton tab = new ToolStripButton(name);
            tab.Click += delegate { form.Show(); form.Activate(); };
            form.FormClosed += delegate { this.WindowTabs.Items.Remove(tab); };
            this.WindowTabs.Items.Add(tab);
        }
    }

    /// <summary>
    /// A chat window: main chat or a private one. What it shows is written to standard output as
    /// well, so the session can be read in a terminal.
    /// </summary>
    public class GUI_HubMessageWindow : Form {
        private TextBox text = new TextBox();

        public GUI_HubMessageWindow(string name) {
            this.Text = name;
            this.text.Multiline = true;
            this.text.ReadOnly = true;
            this.text.ScrollBars = ScrollBars.Vertical;
            this.text.Dock = DockStyle.Fill;
            this.Controls.Add(this.text);
        }

        public void displayText(string line) {
            this.text.AppendText(line + Environment.NewLine);
            Console.WriteLine("[" + this.Text + "] " + line);
        }
    }
}
