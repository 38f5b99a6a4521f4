/*
 * Keeps running totals of hub and user protocol traffic, split between ADC and NMDC connections,
 * and reports them as text. The four protocol hooks pick one CommandTypeStatistic by connection
 * kind and command type, and each one feeds a pair of Stat objects, one for upload and one for
 * download, holding a command count and a total string length. Incoming strings count as one
 * command each, while outgoing strings are counted by splitting on the protocol separator. The
 * /postanalysis chat command renders the current hub's protocol through the ToString chain from
 * CommandTypeStatistic down to Stat, and /analysis opens or refocuses a form that is handed this
 * plugin object.
 */
using System;
using System.Text;
using WindowsApplication1.Plugin;
using WindowsApplication1.GUI;
using System.Windows.Forms;
using WindowsApplication1;
using WindowsApplication1.Util;
using WindowsApplication1.FileTransfers;
using WindowsApplication1.Settings;

namespace ExampleDllProject {
    /// <summary>
    /// The shared state is the two statistic arrays built in the constructor; the hooks index them
    /// with no null check, so the HubCommands and UserCommands slots must stay filled for as long
    /// as traffic can arrive.
    /// </summary>
    public class ProtocolAnalysis : PluginInheritClass091 {

        #region VARIABLES
        /// <summary>
        /// The values index the statistic arrays; only HubCommands and UserCommands get objects, so
        /// the other slots stay null.
        /// </summary>
        private enum CommandTypes { HubCommands, UserCommands, KnownCommands, UnknownCommands, Last};

        private int adc_sendhubcommands;
        private int adc_recievehubcommands;
        private int nmdc_sendhubcommands;
        private int nmdc_recievehubcommands;

        private int adc_sendusercommands;
        private int adc_recieveusercommands;
        private int nmdc_sendusercommands;
        private int nmdc_recieveusercommands;

        private int adc_knowncommands;
        private int nmdc_knowncommands;

        private int adc_unknowncommands;
        private int nmdc_unknowncommands;

        /// <summary>
        /// Null until /analysis first opens the form; Save and openDialogIfClosed treat a null or
        /// disposed form as absent by catching the exception it raises.
        /// </summary>
        public FMDCPlugins.ProtocolAnalysis_Form1 gui;

        /// <summary>
        /// Starts at 30 and reaches the form only when Save copies it to the form's Interval.
        /// </summary>
        private int interval = 30;
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Returns the array itself, not a copy, so callers see later counts as they accumulate.
        /// </summary>
        public CommandTypeStatistic[] CommandsNMDC {
            get { return this.commands_nmdc; }
        }

        public CommandTypeStatistic[] CommandsADC {
            get { return this.commands_adc; }
        }

        public int UpdateInterval {
            get { return this.interval; }
            set { this.interval = value; }
        }
        public int ADC_KnownCommands {
            get { return this.adc_knowncommands; }
        }
        public int NMDC_KnownCommands {
            get { return this.nmdc_knowncommands; }
        }
        public int ADC_UnknownCommands {
            get { return this.adc_unknowncommands; }
        }
        public int NMDC_UnknownCommands {
            get { return this.nmdc_unknowncommands; }
        }

        public int ADC_SendHubCommands {
            get { return this.adc_sendhubcommands; }
        }
        public int NMDC_SendHubCommands {
            get { return this.nmdc_sendhubcommands; }
        }
        public int ADC_RevieveHubCommands {
            get { return this.adc_recievehubcommands; }
        }
        public int NMDC_RevieveHubCommands {
            get { return this.nmdc_recievehubcommands; }
        }

        public int ADC_SendUserCommands {
            get { return this.adc_sendusercommands; }
        }
        public int NMDC_SendUserCommands {
            get { return this.nmdc_sendusercommands; }
        }
        public int ADC_RevieveUserCommands {
            get { return this.adc_recieveusercommands; }
        }
        public int NMDC_RevieveUserCommands {
            get { return this.nmdc_recieveusercommands; }
        }
        #endregion

        /// <summary>
        /// One slot for each command type up to Last, but only the first two slots are filled, so
        /// readers must skip null entries.
        /// </summary>
        private CommandTypeStatistic[] commands_nmdc = new CommandTypeStatistic[(int)CommandTypes.Last];
        private CommandTypeStatistic[] commands_adc = new CommandTypeStatistic[(int)CommandTypes.Last];

        /// <summary>
        /// Each protocol gets its own objects under the same labels, so ADC and NMDC totals are
        /// kept apart.
        /// </summary>
        public ProtocolAnalysis() {
            this.name = "Protocol Analysis";
            this.version = "0.1";

            this.commands_adc[(int)CommandTypes.HubCommands] = new CommandTypeStatistic("Hub Commands");
            this.commands_nmdc[(int)CommandTypes.HubCommands] = new CommandTypeStatistic("Hub Commands");
            this.commands_adc[(int)CommandTypes.UserCommands] = new CommandTypeStatistic("User Commands");
            this.commands_nmdc[(int)CommandTypes.UserCommands] = new CommandTypeStatistic("User Commands");

        }

        public override void Load(GUI_FMDC infmdc) {
            base.Load(infmdc);
        }

        /// <summary>
        /// After the base save, UpdateInterval is pushed to the form; if the form was never opened
        /// or has been closed, the exception is swallowed and only the base save takes effect.
        /// </summary>
        public override void Save() {
            base.Save();

            try {
                this.gui.Interval = this.UpdateInterval;
            } catch (NullReferenceException) { // Do Nothing
            } catch (ObjectDisposedException) { // Do Nothing
            }
        }

        /// <summary>
        /// Any other command falls through the switch with no output; param is not used by this
        /// plugin.
        /// </summary>
        public override void ProcessMessageCommand(bool isMainChat, String command, String param, WindowsApplication1.Message message) {
            switch(command) {
                case("help"):
                    message.MessageWindow.displayText("*** "+this.Name+" "+this.PluginVersion);
						message.MessageWindow.displayText("\t/analysis\t- Show Protocol Analysis");
                        message.MessageWindow.displayText("\t/postanalysis\t- Post Protocol Analysis Report to current message");
                    break;
                case("analysis"):
                    openDialogIfClosed();
                    break;
                case("postanalysis"):
                sendAnalysis(message);
                break;
            }

        }

        /// <summary>
        /// The array is chosen by the protocol of the message's hub, so a report on an ADC hub
        /// lists only ADC totals even if NMDC traffic was also counted.
        /// </summary>
        private void sendAnalysis(WindowsApplication1.Message message) {
            StringBuilder sb = new StringBuilder();
            if (message.Hub.ADC) {
                sb.AppendLine("\r\nADC Protocol Analysis");
                foreach (CommandTypeStatistic cmd in this.CommandsADC)
                    if (cmd != null) { sb.Append(cmd); }

            } else {
                sb.AppendLine("\r\nNMDC Protocol Analysis");
                foreach (CommandTypeStatistic cmd in this.CommandsNMDC)
                    if (cmd != null) { sb.Append(cmd); }
            }

            String text = sb.ToString();

            // In main chat the report goes out as a public message; in a private window it is both
            // displayed locally and sent as a private message.
            if (message.isMainChat) {
                message.SendMessage(text);
            } else {
                message.MessageWindow.displayText(text);
                message.SendPM(text);
            }
        }

        /// <summary>
        /// A null field throws NullReferenceException and a closed form throws
        /// ObjectDisposedException; either one leads to a fresh form that is made an MDI child of
        /// the main window, maximized, added as a tab under the plugin name and shown.
        /// </summary>
        private void openDialogIfClosed() {
            bool createNew = false;
            try {
                this.gui.Show();
                this.gui.Focus();
            } catch (NullReferenceException) {
                createNew = true;
            } catch (ObjectDisposedException) {
                createNew = true;
            }

            if (createNew) {
                this.gui = new FMDCPlugins.ProtocolAnalysis_Form1(this);
                this.gui.MdiParent = this.fmdc;
                this.gui.WindowState = FormWindowState.Maximized;
                this.fmdc.addWindowTab(this.Name, this.gui);
                this.gui.Show();
            }
        }

        /// <summary>
        /// Each incoming string counts as one command, so a 40-character string adds 1 to the
        /// download count and 40 to its size.
        /// </summary>
        public override bool IngoingProtocol_Hub(String command, Connection con) {
            if (con.ADC) {
                this.commands_adc[(int)CommandTypes.HubCommands].addDownload(1, command.Length);
            } else {
                this.commands_nmdc[(int)CommandTypes.HubCommands].addDownload(1, command.Length);
            }
            return false;
        }

        public override bool OutgoingProtocol_Hub(String command, Connection con) {
            if (con.ADC) {
                // An outgoing string may batch several commands; the count is the pieces after
                // splitting on the protocol separator that ends each, so "A\nB\n" gives 2.
                this.commands_adc[(int)CommandTypes.HubCommands].addUpload(command.TrimEnd('\n').Split('\n').Length, command.Length);
            } else {
                // Every trailing '|' is trimmed before splitting, so "$A|$B|" becomes "$A|$B",
                // splits into 2 pieces and adds 2 commands and 6 characters; an empty string still
                // counts as 1, since splitting it yields one empty piece.
                this.commands_nmdc[(int)CommandTypes.HubCommands].addUpload(command.TrimEnd('|').Split('|').Length, command.Length);
            }
            return false;
        }

        /// <summary>
        /// The user hooks mirror the hub hooks but write to the UserCommands slot, chosen by the
        /// transfer's protocol.
        /// </summary>
        public override bool IngoingProtocol_User(String command, Transfer con) {
            if (con.ADC) {
                this.commands_adc[(int)CommandTypes.UserCommands].addDownload(1, command.Length);
            } else {
                this.commands_nmdc[(int)CommandTypes.UserCommands].addDownload(1, command.Length);
            }
            return false;
        }

        public override bool OutgoingProtocol_User(String command, Transfer con) {
            if (con.ADC) {
                this.commands_adc[(int)CommandTypes.UserCommands].addUpload(command.TrimEnd('\n').Split('\n').Length, command.Length);
            } else {
                this.commands_nmdc[(int)CommandTypes.UserCommands].addUpload(command.TrimEnd('|').Split('|').Length, command.Length);
            }
            return false;
        }

        
    }

    /// <summary>
    /// Accumulates a command count and a size for one direction; the Count and Size setters add the
    /// assigned value to the total instead of replacing it, so assigning 2 and then 3 leaves 5, and
    /// Reset is the only way back to zero.
    /// </summary>
    public class Stat {
        private bool download = false;
        private long count = 0;
        private long size = 0;
        public long Count {
            get { return this.count; }
            set { this.count += value; }
        }

        public long Size {
            get { return this.size; }
            set { this.size += value; }
        }


        public Stat(bool isDownload) {
            this.download = isDownload;
        }

        public void Reset() {
            this.count = 0;
            this.size = 0;
        }

        public override String ToString() {
            StringBuilder sb = new StringBuilder();

            // The flag given to the constructor only picks this heading; counting works the same
            // in both directions.
            if(this.download) sb.AppendLine("\tDownload");
            else sb.AppendLine("\tUpload");
            sb.AppendLine("\t\tCount: " + this.count.ToString());
            sb.AppendLine("\t\tSize: "+WindowsApplication1.Util.Convert.formatBytes(this.size, 2));



            return sb.ToString();
        }
    }

    /// <summary>
    /// Pairs one upload and one download Stat under a label; addUpload and addDownload go through
    /// the adding setters, so each call raises the totals.
    /// </summary>
    public class CommandTypeStatistic {

        private String name = "";
        private Stat upload = new Stat(false), download = new Stat(true);
        
        public void addUpload(int count, int size) {
                this.upload.Count = count;
                this.upload.Size = size;
        }

        public void addDownload(int count, int size) {
                this.download.Count = count;
                this.download.Size = size;
        }

        public CommandTypeStatistic(String name) {
            this.name = name;
        }

        /// <summary>
        /// Produces the label, the upload block, the download block and then the ratios, which is
        /// the text sendAnalysis joins into the report.
        /// </summary>
        public override String ToString() {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(this.name);
            sb.Append(this.upload);
            sb.Append(this.download);
            sb.AppendLine(this.Ratio());
            return sb.ToString();
        }

        /// <summary>
        /// Zeroes both directions while keeping the label.
        /// </summary>
        public void Reset() {
            this.upload.Reset();
            this.download.Reset();
        }

        /// <summary>
        /// A ratio is computed only when both sides are above zero, otherwise it reads 0, which
        /// also keeps the division from running on a zero download total; each ratio is rounded to
        /// two places through decimal, so 2 uploads over 3 downloads gives 0.666… and prints 0.67,
        /// and decimal.Round sends exact midpoints to the even digit.
        /// </summary>
        private String Ratio() {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("\tRatio (Upload/Download)");
            double ratio = 0.0;
            if (this.upload.Count > 0 && this.download.Count > 0) {
                ratio = (double)this.upload.Count / this.download.Count;
            }
            ratio = decimal.ToDouble(decimal.Round(new decimal(ratio), 2));
            sb.AppendLine("\t\tCount: " + ratio.ToString());
            ratio = 0.0;
            if (this.upload.Size > 0 && this.download.Size > 0) {
                // Example: 3000 bytes up and 4000 bytes down give 0.75.
                ratio = (double)this.upload.Size / this.download.Size;
            }
            ratio = decimal.ToDouble(decimal.Round(new decimal(ratio), 2));
            sb.AppendLine("\t\tSize: " + ratio.ToString());

            return sb.ToString();
        }
    }
}
