using System.Drawing;
using System.Windows.Forms;

using AldaVio.Interfaces;
using AldaVio;

using AldaVio.Translation;

using DevExpress.XtraEditors;

namespace DevExFormsExample
{
    /// <summary>
    /// A plugin (addon) can add additional user interface commands to AldaVio.
    ///  
    /// User interface commands are public and static "CommandMethods", which are registered with the workspace using a "CommandInfo" entry in the plugin.Load() function.
    /// </summary>
    public class MyPlugin : IPluginCore
    {
        public MyPlugin()
        {
        }

        public bool HasPermissionToRun(IWorkspace ws, Identity id)
        {
            return true;
        }

        //we register a new command (tied to a form) for test purposes.
        CommandInfo ci1 = null;
        CommandInfo ci2 = null;

        public void Load(IWorkspace ws)
        {
            MessageBox.Show("Loading DevExFormsExample");
            
            ci1 = new CommandInfo();
            // Assembly, NameSpaceAndClass and MethodName must match this class and method exactly,
            // or the command cannot be found.
            ci1.Assembly = "DevExFormsExample.Plugin.Dll";
            ci1.NameSpaceAndClass = "DevExFormsExample.MyPlugin";
            ci1.MethodName = "TestDXE1";
            ci1.CommandLongName = "Test DXForms Example 1";
            ci1.CommandAlt = "dxe1";
            ci1.ShortCut = "";
            ws.Commands.RegisterCommand(ci1);

            ci2 = new CommandInfo();
            ci2.Assembly = "DevExFormsExample.Plugin.Dll";
            ci2.NameSpaceAndClass = "DevExFormsExample.MyPlugin";
            ci2.MethodName = "TestDXE2";
            ci2.CommandLongName = "Test DXForms Example2";
            ci2.CommandAlt = "dxe2";
            ci2.ShortCut = "";
            ws.Commands.RegisterCommand(ci2);
        }

        /// <summary>
        /// Unregisters the same CommandInfo objects that Load created, so Load must have run first.
        /// </summary>
        public void Unload(IWorkspace ws)
        {
            ws.Commands.UnRegisterCommand(ci1);
            ws.Commands.UnRegisterCommand(ci2);
        }

        /// <summary>
        /// Command method registered through Load; AldaVio calls it by name, so it must stay public
        /// and static and take the workspace.
        /// </summary>
        public static void TestDXE1(Workspace ws)
        {
            //check if the form is still open?
            foreach (Form frm in ((Form)ws.MainForm).MdiChildren)
                if (frm.GetType().ToString() == "DevExFormsExample.Form1")
                {
                    frm.Focus();
                    return;
                };

            // Reached only when no Form1 child is open, so at most one instance exists at a time.
            Form1 F1 = new Form1();
            F1.Icon = ws.ProgramIcon;
            F1.Text = AldaVio.Translation.xlate.TR("A Test DXforms MDI Child Form"); ;
            // Setting MdiParent before Show makes the form open inside the main window instead of
            // as a separate window.
            F1.MdiParent = (Form)ws.MainForm;
            F1.Show();
        }

        public static void TestDXE2(Workspace ws)
        {
            // Opened with ShowDialog, so the command blocks until the dialog closes, and a second
            // dialog cannot be opened while it is up.
            using Form2 F2 = new Form2();
            F2.Icon = ws.ProgramIcon;
            F2.Text = AldaVio.Translation.xlate.TR("A Test DXforms Dialog"); ;
            F2.StartPosition = FormStartPosition.CenterScreen;
            F2.ShowDialog();
        }

    }
}
