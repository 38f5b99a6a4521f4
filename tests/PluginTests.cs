using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FMDCPlugins;
using Xunit;

namespace ExampleDllProject.Tests {
    public class DebugProtocolTests {
        [Fact]
        public void HubAndPeerTrafficGoesToTheRawWindows() {
            Host host = new Host(false);
            DebugProtocol plugin = host.Load(new DebugProtocol());

            Assert.False(plugin.IngoingProtocol_Hub("$Lock A Pk=B", host.Hub));
            Assert.False(plugin.OutgoingProtocol_Hub("$Key x|", host.Hub));
            Assert.False(plugin.IngoingProtocol_User("$MyNick peer|", host.Peer));
            Assert.False(plugin.OutgoingProtocol_User("$Send|", host.Peer));

            Assert.Equal("Recieve: $Lock A Pk=B\nSend: $Key x|\n", host.PM("- RAW:HUB -"));
            Assert.Equal(" [127.0.0.1:1412] Recieve: $MyNick peer|\n [127.0.0.1:1412] Send: $Send|\n", host.PM("- RAW:USER -"));
        }

        /// <summary>
        /// With ADC, newlines inside a sent line are removed, joining both commands. NMDC keeps
        /// them and adds its own line break, hence the doubled "\n".
        /// </summary>
        [Theory]
        [InlineData(true, "Send: BINF meBSUP ADBAS0\n")]
        [InlineData(false, "Send: BINF me\nBSUP ADBAS0\n\n")]
        public void OnlyAdcSentLinesLoseTheirNewlines(bool adc, string shown) {
            Host host = new Host(adc);
            DebugProtocol plugin = host.Load(new DebugProtocol());

            plugin.OutgoingProtocol_Hub("BINF me\nBSUP ADBAS0\n", host.Hub);
            plugin.OutgoingProtocol_User("BINF me\nBSUP ADBAS0\n", host.Peer);

            Assert.Equal(shown, host.PM("- RAW:HUB -"));
            Assert.Equal(" [127.0.0.1:1412] " + shown, host.PM("- RAW:USER -"));
        }

        [Fact]
        public void ChangeNameCommandsMoveTheWindowsAndRejectAnEmptyName() {
            Host host = new Host(false);
            DebugProtocol plugin = host.Load(new DebugProtocol());

            // An empty name is rejected with a usage line in main chat and keeps the name set
            // before, so later traffic still reaches "Hub Log" and "Peer Log".
            host.Type(plugin, "changenamehub", "Hub Log");
            host.Type(plugin, "changenameuser", "Peer Log");
            host.Type(plugin, "changenamehub", "");
            host.Type(plugin, "changenameuser", "");
            plugin.IngoingProtocol_Hub("$HubName x", host.Hub);
            plugin.IngoingProtocol_User("$MyNick y|", host.Peer);

            Assert.Equal("Recieve: $HubName x\n", host.PM("Hub Log"));
            Assert.Equal(" [127.0.0.1:1412] Recieve: $MyNick y|\n", host.PM("Peer Log"));
            Assert.Equal("*** Wrong format. Correct format is /changenamehub <Name>\n"
                + "*** Wrong format. Correct format is /changenameuser <Name>\n", host.MainChat);
        }
    }

    public class Plugin2Tests {
        [Fact]
        public void MirrorsHubTrafficIntoTheWindowThatChangeNameGives() {
            Host host = new Host(true);
            Plugin2 plugin = host.Load(new Plugin2());

            // Received ADC lines keep their newline, giving "\n\n" when shown. Before /changename
            // the window is "- RAW -".
            Assert.False(plugin.IngoingProtocol_Hub("ISUP ADBASE\n", host.Hub));
            host.Type(plugin, "changename", "");
            host.Type(plugin, "changename", "Mirror");
            Assert.False(plugin.OutgoingProtocol_Hub("HSUP ADBASE\n", host.Hub));

            Assert.Equal("Recieve: ISUP ADBASE\n\n", host.PM("- RAW -"));
            Assert.Equal("Send: HSUP ADBASE\n", host.PM("Mirror"));
            Assert.Equal("*** Wrong format. Correct format is /changename <Name>\n", host.MainChat);
        }
    }

    public class HubTypeIdentifierTests {
        /// <summary>
        /// Every other line gives some hub type. Only the last one falls through to "Unknown". The
        /// Shasta and NMDCHub locks differ only in length, 54 against 40 characters.
        /// </summary>
        [Theory]
        [InlineData("$Lock EXTENDEDPROTOCOL Pk=NETC", "Netcomandos Newer variation")]
        [InlineData("$Lock EXTENDEDPROTOCOL_verlihub Pk=version0.9.8e", "VerliHub")]
        [InlineData("$Lock abcdef Pk=ghijkl", "NMDCHub2")]
        [InlineData("$Lock EXTENDEDPROTOCOLABCABC Pk=DCHUBPLUSPLUS0.4ABCABC", "DCHpp")]
        [InlineData("$Lock ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz01 Pk=0123456789ABCDEF", "Shasta")]
        [InlineData("$Lock ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmn Pk=0123456789ABCDEF", "NMDCHub")]
        [InlineData("$Lock Hello Pk=World1", "Unknown")]
        public void NamesTheHubFromItsLock(string lockLine, string hubType) {
            Host host = new Host(false);
            HubTypeIdentifier plugin = host.Load(new HubTypeIdentifier());

            Assert.False(plugin.IngoingProtocol_Hub(lockLine, host.Hub));

            Assert.Equal("*** This hub runs " + hubType + "\n", host.MainChat);
        }

        [Fact]
        public void LeavesOtherLinesAlone() {
            Host host = new Host(false);
            HubTypeIdentifier plugin = host.Load(new HubTypeIdentifier());

            // "$Lock" appears here only after other text, so nothing is reported.
            Assert.False(plugin.IngoingProtocol_Hub("$HubName $Lock", host.Hub));

            Assert.Equal("", host.MainChat);
        }
    }

    public class ProtocolAnalysisTests {
        [Theory]
        [InlineData(false, '|', "NMDC")]
        [InlineData(true, '\n', "ADC")]
        public void PostAnalysisCountsEachProtocolAndDirection(bool adc, char separator, string protocol) {
            Host host = new Host(adc);
            ProtocolAnalysis plugin = host.Load(new ProtocolAnalysis());

            // Counted per separator, "AB|CD|" makes 2 uploads of 6 B in all. The two received
            // calls without a separator make 2 downloads, also 6 B. The ratios are 2/2 = 1 and 6/6
            // = 1. For users the size ratio is 3/8 = 0.375, shown as 0.38.
            plugin.OutgoingProtocol_Hub("AB" + separator + "CD" + separator, host.Hub);
            plugin.IngoingProtocol_Hub("ABCD", host.Hub);
            plugin.IngoingProtocol_Hub("EF", host.Hub);
            plugin.IngoingProtocol_User("ABCDEFGH", host.Peer);
            plugin.OutgoingProtocol_User("GH" + separator, host.Peer);
            host.Type(plugin, "postanalysis", "");

            Assert.Equal("<" + Environment.UserName + "> \r\n" + protocol + " Protocol Analysis\n"
                + "Hub Commands\n"
                + "\tUpload\n\t\tCount: 2\n\t\tSize: 6 B\n"
                + "\tDownload\n\t\tCount: 2\n\t\tSize: 6 B\n"
                + "\tRatio (Upload/Download)\n\t\tCount: 1\n\t\tSize: 1\n\n"
                + "User Commands\n"
                + "\tUpload\n\t\tCount: 1\n\t\tSize: 3 B\n"
                + "\tDownload\n\t\tCount: 1\n\t\tSize: 8 B\n"
                + "\tRatio (Upload/Download)\n\t\tCount: 1\n\t\tSize: 0.38\n\n\n", host.MainChat);
            // Only the current hub's protocol is counted. The other protocol's hub statistic stays
            // at zero.
            Assert.Contains("Upload\n\t\tCount: 0\n\t\tSize: 0 B\n\tDownload\n\t\tCount: 0\n",
                (adc ? plugin.CommandsNMDC : plugin.CommandsADC)[0].ToString());
        }

        [Fact]
        public void PostAnalysisInAPrivateWindowShowsItThereAndSendsIt() {
            Host host = new Host(false);
            ProtocolAnalysis plugin = host.Load(new ProtocolAnalysis());

            // Given a private window, the report is shown there once as plain text and once with
            // the user prefix as sent, and main chat stays empty.
            host.Type(plugin, "postanalysis", "", "bob");

            string report = "\r\nNMDC Protocol Analysis\n" + plugin.CommandsNMDC[0] + plugin.CommandsNMDC[1];
            Assert.Equal(report + "\n<" + Environment.UserName + "> " + report + "\n", host.PM("bob"));
            Assert.Equal("", host.MainChat);
        }

        [Fact]
        public void AnalysisOpensOneMaximizedWindowWithItsTab() {
            Host host = new Host(false);
            ProtocolAnalysis plugin = host.Load(new ProtocolAnalysis());

            host.Type(plugin, "analysis", "");
            ProtocolAnalysis_Form1 first = plugin.gui;
            // A second /analysis reuses the open window instead of adding one.
            host.Type(plugin, "analysis", "");

            Assert.Same(first, plugin.gui);
            Assert.Same(host.Window, first.MdiParent);
            Assert.Equal(FormWindowState.Maximized, first.WindowState);
            Assert.Single(host.Window.MdiChildren.OfType<ProtocolAnalysis_Form1>());
            Assert.Single(host.Window.WindowTabs.Items.Cast<ToolStripItem>(), tab => tab.Text == "Protocol Analysis");
            Assert.Contains("ADC\nHub Commands\n", first.Controls[0].Text);
            Assert.Contains("NMDC\nHub Commands\n", first.Controls[0].Text);

            first.Close();
            // Once the window is closed, /analysis builds a new one under the same main window.
            host.Type(plugin, "analysis", "");
            Assert.NotSame(first, plugin.gui);
            Assert.Same(host.Window, plugin.gui.MdiParent);
        }

        [Fact]
        public void SaveHandsTheIntervalToTheWindowWhenThereIsOne() {
            Host host = new Host(false);
            ProtocolAnalysis plugin = host.Load(new ProtocolAnalysis());
            // Save works with no window open. The default interval is 30 seconds.
            plugin.Save();

            host.Type(plugin, "analysis", "");
            Assert.Equal(30, plugin.gui.Interval);
            plugin.UpdateInterval = 5;
            // Save passes the new UpdateInterval on to the open window.
            plugin.Save();

            Assert.Equal(5, plugin.gui.Interval);
        }

        [Theory]
        [InlineData(3, 3000, 4, 4000, "Count: 0.75\n\t\tSize: 0.75\n")]
        [InlineData(3, 3000, 0, 0, "Count: 0\n\t\tSize: 0\n")]
        public void RatioIsUploadOverDownloadAndZeroWithoutBothSides(int upCount, int upSize, int downCount, int downSize, string ratio) {
            CommandTypeStatistic statistic = new CommandTypeStatistic("Hub Commands");
            statistic.addUpload(upCount, upSize);
            statistic.addDownload(downCount, downSize);

            Assert.EndsWith("\tRatio (Upload/Download)\n\t\t" + ratio + "\n", statistic.ToString());
        }
    }

    public class GUIProjectTests {
        [Fact]
        public void ColoursAndFontReachTheMainWindow() {
            Host host = new Host(false);
            GUIProject plugin = host.Load(new GUIProject());

            plugin.BgColor = Color.Red;
            plugin.FgColor = Color.Yellow;
            plugin.Font = new Font(FontFamily.GenericMonospace, 14);

            Assert.Equal(Color.Red, host.Window.BackColor);
            Assert.Equal(Color.Yellow, host.Window.ForeColor);
            Assert.Equal(14, host.Window.Font.Size);
        }
    }
}
