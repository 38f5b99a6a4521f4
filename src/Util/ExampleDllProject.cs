/*
 * Provides a small wrapper that opens a MySQL connection when it is built and turns each SQL
 * statement into a list of row arrays, plus two example plugins for the host program. The Select,
 * Update, Delete and Insert overloads only assemble statement text, and every one of them ends in
 * Query, which runs the reader and collects the rows. Plugin2 copies each incoming and outgoing
 * hub protocol string into a private message under a name that /changename sets. GUIProject
 * exposes the main window's colors and font as properties that write straight through to the
 * window and repaint it.
 */
using System;
using MySQLDriverCS;
using WindowsApplication1;
using WindowsApplication1.Util;
using WindowsApplication1.Plugin;
using System.Windows.Forms;
using System.Drawing;
using WindowsApplication1.Settings;
using WindowsApplication1.GUI;

namespace ExampleDllProject.Util {
    /// <summary>
    /// Owns one connection for its whole lifetime: the constructor opens it and any failure to open
    /// propagates, so no object is created; Dispose closes it and suppresses the finalizer, so the
    /// destructor does not close it a second time.
    /// </summary>
    internal class MySQL : IDisposable {

        /** MySQL Connection variable */
        private MySQLConnection con=null;

        /** Constructor */
        public MySQL(String host, String db, String user, String pass) {
            this.con = new MySQLConnection(new MySQLConnectionString(host, db, user, pass).AsString);
            this.con.Open();
        }

        /** Constructor */
        public MySQL(String db, String user, String pass)
            : this("localhost", db, user, pass) {
        }

        /** Performs a MySQL query */
        public System.Collections.ArrayList Query(String query) {
            // Any failure, whether bad SQL or a lost connection, goes on to the caller; the reader
            // is closed either way, so the connection is free for the next statement.
            System.Collections.ArrayList ar = new System.Collections.ArrayList();
            MySQLCommand command = new MySQLCommand(query, this.con);
            // The reader is created before the try block, so if the statement fails at this point
            // there is no reader to close.
            MySQLDataReader reader = command.ExecuteReaderEx();
            try {
                while (reader.Read()) {
                    // Each row adds its own array of column values, in the order of the columns.
                    object[] row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    ar.Add(row);
                }
                // A statement with no result rows yields an empty list, because the loop body
                // never runs.
                return ar;
            } finally {
                reader.Close();
            }
        }

        /** MySQL SELECT clause wrapper. */
        public System.Collections.ArrayList Select(String select) {
            return Query("SELECT " + select);
        }

        /** MySQL SELECT clause wrapper. */
        public System.Collections.ArrayList Select(String select, String from) {
            return Select(select + " FROM " + from);
        }

        /** MySQL SELECT clause wrapper. */
        public System.Collections.ArrayList Select(String select, String from, String where) {
            // Each overload appends its clause and hands off to the shorter one, so Select("id",
            // "users", "id=1") becomes SELECT id FROM users WHERE id=1.
            return Select(select, from + " WHERE " + where);
        }

        /** MySQL UPDATE clause wrapper. */
        public System.Collections.ArrayList Update(String update, String set) {
            return Query("UPDATE " + update + " SET " + set);
        }

        /** MySQL UPDATE clause wrapper. */
        public System.Collections.ArrayList Update(String update, String set, String where) {
            // The WHERE clause is glued onto the SET text, so Update("t", "a=1", "id=2") runs
            // UPDATE t SET a=1 WHERE id=2.
            return Update(update, set + " WHERE " + where);
        }

        /** MySQL DELETE clause wrapper. */
        public System.Collections.ArrayList Delete(String from) {
            return Query("DELETE FROM " + from);
        }

        /** MySQL DELETE clause wrapper. */
        public System.Collections.ArrayList Delete(String from, String use) {
            return Delete(from + " USING " + use);
        }

        /** MySQL DELETE clause wrapper. */
        public System.Collections.ArrayList Delete(String from, String use, String where) {
            // Delete("t1", "t1, t2", "t1.id=t2.id") builds DELETE FROM t1 USING t1, t2 WHERE
            // t1.id=t2.id.
            return Delete(from, use + " WHERE " + where);
        }

        /** MySQL INSERT clause wrapper. */
        public System.Collections.ArrayList Insert(String into, String columns, String values) {
            // The values text is appended right after VALUES with no space or parentheses, so the
            // caller supplies them, for example "(1,'a')" gives INSERT INTO t (id,name)
            // VALUES(1,'a').
            return Query("INSERT INTO " + into + " (" + columns + ") VALUES" + values);
        }

        /** Closes the connection */
        public void Dispose() {
            this.con.Close();
            GC.SuppressFinalize(this);
        }

        /** Destructor */
        ~MySQL() {
            // Runs on the finalizer thread at an unpredictable time, for an object that was not
            // disposed; the connection stays open until then.
            this.con.Close();
        }
    }
}

namespace ExampleDllProject
{
    /// <summary>
    /// Adds every hub protocol string as a private message under MessageName, so after /changename
    /// later lines go under the new name.
    /// </summary>
    public class Plugin2 : PluginInheritClass091 {

        private string messagename = "- RAW -";
        public string MessageName {
            get { return this.messagename; }
            set { this.messagename = value; }
        }

        public Plugin2() {
            this.name = "Plugin Test";
            this.version = "0.2";
            this.UpdateURL = "http://plugins.example/fmdc/plugins/PluginTest_update.xml";
        }

        public override void ProcessMessageCommand(bool isMainChat, String command, String param, WindowsApplication1.Message message) {
            GUI_HubMessageWindow window = message.MessageWindow;

            switch(command) {
                case("help"):
                    window.displayText("*** " + this.Name + " " + this.PluginVersion);
                    window.displayText("\t/changename\t- Change Plugin Window Name");
                    break;

                case("changename"):
                    // Any non-empty parameter becomes the new name; an empty one prints the usage
                    // line and keeps the old name.
                    if(param.Length >= 1) {
                        this.MessageName = param;
                    } else {
                        window.displayText("*** Wrong format. Correct format is /changename <Name>");
                    }
                    break;
            }
        }

        public override bool IngoingProtocol_Hub(String command, Connection con)
        {
            con.AddPM(this.MessageName, "Recieve: " + command);
           return false;
        }

        public override bool OutgoingProtocol_Hub(String command, Connection con)
        {
            // Newline separators are removed from outgoing ADC strings so that a batch of commands
            // shows on one line; NMDC strings are shown unchanged.
            if (con.ADC) {
                con.AddPM(this.MessageName, "Send: " + command.Replace("\n", ""));
            } else {
                con.AddPM(this.MessageName, "Send: " + command);
            }
            return false;
        }

        public override ToolStripItem[] GetToolbarControls(Setting.TOOLBARS toolbar) {
            ToolStripButton tb = new ToolStripButton();
				tb.DisplayStyle = ToolStripItemDisplayStyle.Text;
				tb.Name = "button1";
				tb.Size = new System.Drawing.Size(23, 22);
				tb.Text = "Plugin Button";
            
            return null;
        }

        public override ToolStripMenuItem[] GetMenu(Setting.MENU menu) {

            ToolStripMenuItem item = new ToolStripMenuItem();
				item.Name = "item1";
				item.Size = new System.Drawing.Size(150, 22);
				item.Text = "PlugIn: "+this.Name+":s Item1";
				item.Enabled = true;

            return null;
        }
    }

    /// <summary>
    /// Holds no state of its own: each property reads and writes the host window in fmdc directly,
    /// and each setter calls Refresh so the change is repainted at once.
    /// </summary>
    public class GUIProject : PluginInheritClass091 {
        public GUIProject() {
            this.name = "GUI Plugin";
        }

        /// <summary>
        /// The Description and Category attributes label and group this property when it is shown
        /// in a property grid.
        /// </summary>
        [System.ComponentModel.Description("This Changes the Background color.")]
        [System.ComponentModel.Category("Color")]
        public Color BgColor {
            get { return this.fmdc.BackColor; }
            set { this.fmdc.BackColor = value; this.fmdc.Refresh(); }
        }

         [System.ComponentModel.Description("This Changes the Foreground color.")]
         [System.ComponentModel.Category("Color")]
         public Color FgColor {
            get { return this.fmdc.ForeColor; }
            set { this.fmdc.ForeColor = value; this.fmdc.Refresh(); }
        }

         [System.ComponentModel.Description("This Changes the Font.")]
         [System.ComponentModel.Category("Text")]
         public Font Font {
             get { return this.fmdc.Font; }
             set { this.fmdc.Font = value; this.fmdc.Refresh(); }
         }

        public override void Load(GUI_FMDC infmdc) {
            base.Load(infmdc);
        }

        public override void UnLoad() {
            base.UnLoad();
        }
    }
}
