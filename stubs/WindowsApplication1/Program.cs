// Stand-in for the client program's start: it loads the plug-ins of one DLL into a main window and
// runs them from lines typed on standard input. Not the real client: there is no network.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using WindowsApplication1.FileTransfers;
using WindowsApplication1.GUI;
using WindowsApplication1.Plugin;
using WindowsApplication1.Settings;

namespace WindowsApplication1 {
    public class Program {
        private static List<PluginInheritClass091> plugins = new List<PluginInheritClass091>();
        private static GUI_FMDC window;
        private static Connection hub;
        private static Transfer peer;

        /// <summary>
        /// Arguments: the plug-in DLL's path, and --adc when the hub and peers speak ADC.
        /// </summary>
        [STAThread]
        public static void Main(string[] args) {
            if (args.Length < 1) {
                Console.Error.WriteLine("usage: WindowsApplication1.exe PLUGIN.dll [--adc]");
                Environment.Exit(2);
            }
            window = new GUI_FMDC();
            hub = new Connection(window, Array.IndexOf(args, "--adc") >= 0);
            peer = new Transfer(hub, "127.0.0.1", 1412);

            foreach (Type type in Assembly.LoadFrom(args[0]).GetTypes()) {
                if (!type.IsAbstract && type.IsSubclassOf(typeof(PluginInheritClass091))) {
                    plugins.Add((PluginInheritClass091)Activator.CreateInstance(type, true));
                }
            }
            foreach (PluginInheritClass091 plugin in plugins) {
                plugin.Load(window);
                ToolStripItem[] buttons = plugin.GetToolbarControls(Setting.TOOLBARS.MAIN);
                if (buttons != null) { window.ToolBar.Items.AddRange(buttons); }
                ToolStripMenuItem[] items = plugin.GetMenu(Setting.MENU.PLUGINS);
                if (items != null) { window.MainMenuStrip.Items.AddRange(items); }
                Console.WriteLine("Loaded " + plugin.Name + " " + plugin.PluginVersion);
            }

            window.Shown += delegate {
                Thread reader = new Thread(ReadInput);
                reader.IsBackground = true;
                reader.Start();
            };
            Application.Run(window);
        }

        /// <summary>
        /// Hands each line to the window's thread; at the end of input the plug-ins are unloaded
        /// and the window closes.
        /// </summary>
        private static void ReadInput() {
            string line;
            while ((line = Console.ReadLine()) != null) {
                try {
                    window.Invoke((MethodInvoker)delegate { Handle(line); });
                } catch (Exception e) {
                    Console.WriteLine("*** " + line + ": " + (e.InnerException ?? e).Message);
                }
            }
            window.Invoke((MethodInvoker)delegate {
                foreach (PluginInheritClass091 plugin in plugins) { plugin.UnLoad(); }
                window.Close();
            });
        }

        private static void Handle(string line) {
            // With --adc a protocol line ends in a newline, as ADC carries it.
            string protocol = line.Substring(line.IndexOf(' ') + 1) + (hub.ADC ? "\n" : "");
            if (line.StartsWith("/")) {
                Command(true, hub.MainChatWindow, line.Substring(1));
            } else if (line.StartsWith("@") && line.Contains(" /")) {
                int space = line.IndexOf(" /");
                Command(false, hub.GetPM(line.Substring(1, space - 1)), line.Substring(space + 2));
            } else if (line.StartsWith("hub< ")) {
                foreach (PluginInheritClass091 plugin in plugins) { plugin.IngoingProtocol_Hub(protocol, hub); }
            } else if (line.StartsWith("hub> ")) {
                foreach (PluginInheritClass091 plugin in plugins) { plugin.OutgoingProtocol_Hub(protocol, hub); }
            } else if (line.StartsWith("user< ")) {
                foreach (PluginInheritClass091 plugin in plugins) { plugin.IngoingProtocol_User(protocol, peer); }
            } else if (line.StartsWith("user> ")) {
                foreach (PluginInheritClass091 plugin in plugins) { plugin.OutgoingProtocol_User(protocol, peer); }
            } else if (line.StartsWith("set ")) {
                string[] words = line.Split(new char[] { ' ' }, 3);
                Set(words[1], words.Length > 2 ? words[2] : "");
            } else if (line == "save") {
                foreach (PluginInheritClass091 plugin in plugins) { plugin.Save(); }
            } else {
                Console.WriteLine("*** Unknown line: " + line);
            }
        }

        /// <summary>
        /// text is "command param": the command without its slash, and the rest after the first
        /// space, or "" when there is none.
        /// </summary>
        private static void Command(bool isMainChat, GUI_HubMessageWindow from, string text) {
            int space = text.IndexOf(' ');
            string command = space < 0 ? text : text.Substring(0, space);
            string param = space < 0 ? "" : text.Substring(space + 1);
            Message message = new Message(hub, from, isMainChat);
            foreach (PluginInheritClass091 plugin in plugins) {
                plugin.ProcessMessageCommand(isMainChat, command, param, message);
            }
        }

        /// <summary>
        /// What the settings grid does: sets the property on each plug-in that has it, converting
        /// the text with the property type's TypeConverter.
        /// </summary>
        private static void Set(string property, string value) {
            foreach (PluginInheritClass091 plugin in plugins) {
                PropertyInfo info = plugin.GetType().GetProperty(property);
                if (info != null) {
                    TypeConverter converter = TypeDescriptor.GetConverter(info.PropertyType);
                    info.SetValue(plugin, converter.ConvertFromString(value), null);
                    Console.WriteLine(plugin.GetType().Name + "." + property + " = " + converter.ConvertToString(info.GetValue(plugin, null)));
                }
            }
        }
    }
}
