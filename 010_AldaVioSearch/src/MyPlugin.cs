/*
 * Plugs a search panel into the host workspace. Load finds or creates a docked panel, fills it
 * with a ucSearch control and registers a command. Unload reverses the command and control setup.
 * Load looks the panel up by a fixed GUID, but ShowSearchDemo finds it by the name "SearchDemo",
 * so both must stay as set when the panel is created. Load must run before Unload, because Unload
 * uses the ci and myControl that Load stores.
 */
using System;

using System.Windows.Forms;
using System.Drawing;

using AldaVio;
using AldaVio.Interfaces;
using AldaVio.Translation;

using DevExpress.XtraBars.Docking;


namespace AldaVio.Search
{
    class MyPlugin : IPluginCore
    {
        // My Control
        ucSearch myControl;

        private Guid panelGuid;
        // Kept so Unload unregisters the same CommandInfo that Load registered.
        private CommandInfo ci = null;
        /// <summary>
        /// Holds either the panel that Load found by GUID or the one it created; ShowSearchDemo
        /// does not use this field.
        /// </summary>
        private DockPanel searchPanel;
        public DockPanel SearchPanel { get { return searchPanel; } }

        public bool HasPermissionToRun(IWorkspace ws, Identity id)
        {
            // The plugin is refused only in desktop mode; every other AppMode lets it load.
            if (ws.AppMode == AppModes.AM_DESKTOP)
                return false;

            return true;
        }

        public void Load(IWorkspace ws)
        {
            DockManager dockManager = ws.MainForm.TheDockManager;

            // find existing panel.
            searchPanel = null;
            panelGuid = new Guid("{CEA8A9BE-6D77-437C-8F39-485147A48FF7}");
            // A reused panel with this ID keeps the text, icon and docking it already had; only a
            // newly created panel gets them set below.
            foreach (DockPanel panel in dockManager.Panels)
            {
                if (panel.ID == panelGuid)
                {
                    searchPanel = panel;
                    break;
                }
            }
            // panel not found, so create one...
            if (SearchPanel == null)
            {
                searchPanel = dockManager.AddPanel(DockingStyle.Left);
                searchPanel.Text = xlate.TR("Search - Demo");
                searchPanel.ID = panelGuid;
                searchPanel.Name = "SearchDemo";
                // setup the panels icon
                int iconIndex = ws.MainForm.ilToolWindow.Images.Add(Resource1.Find_24x24, Color.Magenta);
                searchPanel.ImageIndex = iconIndex;
                searchPanel.DockAsTab(ws.MainForm.TheDockManager.Panels["ProjectExplorer"]);
            }

            //Setup the control
            myControl = new ucSearch();
            // The cast needs the concrete Workspace; any other IWorkspace implementation throws
            // InvalidCastException here.
            myControl.WorkSpace = (Workspace)ws;
            SearchPanel.Controls.Add(myControl);
            myControl.Dock = DockStyle.Fill;

            ci = new CommandInfo();
            // Assembly, NameSpaceAndClass and MethodName must match this assembly, this class and
            // the static ShowSearchDemo method below.
            ci.Assembly = "AldaVio.Search.Plugin.Dll";
            ci.NameSpaceAndClass = "AldaVio.Search.MyPlugin";
            ci.MethodName = "ShowSearchDemo";
            ci.CommandLongName = "Show Search Demo";
            ci.CommandAlt = "";
            ci.ShortCut = "srch";
            ws.Commands.RegisterCommand(ci);
        }

        public void Unload(IWorkspace ws)
        {
            // The dock panel itself stays in the dock manager, so the next Load finds it by GUID
            // and reuses it with a new control.
            ws.Commands.UnRegisterCommand(ci);
            myControl.Hide();
            myControl.Dispose();
        }

        /// <summary>
        /// Reached through the registered command; setting Visibility to Visible also covers a
        /// panel left hidden or auto-hidden before Show is called.
        /// </summary>
        public static void ShowSearchDemo(Workspace ws)
        {
            // Looks up the panel by the name "SearchDemo" given in Load.
            ws.MainForm.TheDockManager.Panels["SearchDemo"].Visibility = DockVisibility.Visible;
            ws.MainForm.TheDockManager.Panels["SearchDemo"].Show();
        }
    }
}
