/*
 * Starts the host: it builds a Workspace from the app settings, loads plug-ins from the program's
 * folder and runs the main window's message loop. Start scans only files ending in .plugin.dll, in
 * name order ignoring case. It creates every concrete IPluginCore class in them, including those
 * with non-public constructors. A plug-in that answers false to HasPermissionToRun is never
 * loaded. Loaded plug-ins are unloaded in load order when the main window closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AldaVio.Interfaces;

namespace AldaVio.Host
{
    /// <summary>The start: the workspace and main window, with every plug-in of the program's folder that may run loaded.</summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            // Start has already shown the main window; Application.Run then blocks until that
            // window closes.
            var ws = Start(ConfigurationManager.AppSettings, AppDomain.CurrentDomain.BaseDirectory);
            Application.Run(ws.MainForm);
        }

        /// <summary>Loads each plug-in that answers HasPermissionToRun with true; closing the main window unloads them.</summary>
        public static Workspace Start(NameValueCollection settings, string folder)
        {
            var ws = new Workspace(settings);
            var identity = new Identity();
            var loaded = new List<IPluginCore>();
            foreach (var file in Directory.GetFiles(folder, "*.dll")
                .Where(f => f.EndsWith(".plugin.dll", StringComparison.OrdinalIgnoreCase)).OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
            {
                foreach (var type in Assembly.LoadFrom(file).GetTypes()
                    .Where(t => typeof(IPluginCore).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract))
                {
                    var plugin = (IPluginCore)Activator.CreateInstance(type, true);
                    if (!plugin.HasPermissionToRun(ws, identity)) continue;
                    plugin.Load(ws);
                    loaded.Add(plugin);
                }
            }
            ws.MainForm.FormClosed += (s, e) => loaded.ForEach(p => p.Unload(ws));
            ws.MainForm.Show();
            return ws;
        }
    }
}
