using System;
using System.Text;
using System.Windows.Forms;
using ExampleDllProject;

namespace FMDCPlugins {
    /// <summary>
    /// Shows the ProtocolAnalysis plug-in's ADC and NMDC statistics, read-only, refreshed every
    /// Interval seconds.
    /// </summary>
    public class ProtocolAnalysis_Form1 : Form {
        private ProtocolAnalysis plugin;
        private TextBox text = new TextBox();
        private Timer timer = new Timer();

        public ProtocolAnalysis_Form1(ProtocolAnalysis plugin) {
            this.plugin = plugin;
            this.Text = plugin.Name;
            this.text.Multiline = true;
            this.text.ReadOnly = true;
            this.text.ScrollBars = ScrollBars.Vertical;
            this.text.Dock = DockStyle.Fill;
            this.Controls.Add(this.text);

            // Interval is in seconds and the timer in milliseconds, so 30 becomes 30000 ms. A
            // WinForms timer rejects an interval below 1 ms, so an UpdateInterval of 0 or less
            // throws here.
            this.Interval = plugin.UpdateInterval;
            this.timer.Tick += delegate { this.ShowStatistics(); };
            // Disposing the timer stops its ticks, so a closed window is never refreshed again.
            this.Disposed += delegate { this.timer.Dispose(); };
            this.timer.Start();
            // The first Tick comes only after a full interval, so the text is filled right away.
            this.ShowStatistics();
        }

        /// <summary>
        /// Seconds between two refreshes.
        /// </summary>
        public int Interval {
            // Integer division: 1500 ms reads back as 1.
            get { return this.timer.Interval / 1000; }
            set { this.timer.Interval = value * 1000; }
        }

        private void ShowStatistics() {
            StringBuilder sb = new StringBuilder();
            Append(sb, "ADC", this.plugin.CommandsADC);
            Append(sb, "NMDC", this.plugin.CommandsNMDC);
            this.text.Text = sb.ToString();
        }

        private static void Append(StringBuilder sb, String heading, CommandTypeStatistic[] commands) {
            sb.AppendLine(heading);
            // Null slots are skipped, as in the plug-in's own report.
            foreach (CommandTypeStatistic cmd in commands)
                if (cmd != null) { sb.Append(cmd); }
        }
    }
}
