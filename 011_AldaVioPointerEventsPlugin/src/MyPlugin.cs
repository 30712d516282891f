/*
 * Adds a "Pointer Events Enabled" toggle to the main form's status bar. While it is checked, it
 * reacts to pointer linking in the active drawing. Before a link, it appends a
 * cable/pointer/document summary to the command-line history. After a link, it writes the cable's
 * SrcSysNameLocationPair into the source pointer's JF attribute. Load creates the toggle and
 * subscribes both handlers, and Unload undoes both; the handlers read the toggle, so they rely on
 * Load having run first.
 */
using DevExpress.XtraBars;
using System.Collections.Generic;

namespace AldaVioPointerEventsPlugin
{
    public class MyPlugin : AldaVio.Interfaces.IPluginCore
    {
        private DevExpress.XtraBars.BarCheckItem bci = null;
        private DevExpress.XtraBars.BarItemLink bil = null;

        private AldaVio.Workspace WorkSpace { get; set; }

        public bool HasPermissionToRun(AldaVio.Interfaces.IWorkspace ws, AldaVio.Identity id)
        {
            return true;
        }

        public void Load(AldaVio.Interfaces.IWorkspace ws)
        {
            // The cast throws InvalidCastException if the workspace passed in is not the concrete
            // AldaVio.Workspace.
            WorkSpace = (AldaVio.Workspace)ws;

            bci = new DevExpress.XtraBars.BarCheckItem();
            bci.Caption = @"Pointer Events Enabled";
            bci.Name = "AldaVioPointerEventsPluginCheckButton";
            bci.Visibility = BarItemVisibility.Always;
            bci.Checked = true;
            // The item goes in at index 2 of the status bar links, and the returned link is kept
            // so Unload can remove exactly this link.
            bil = WorkSpace.MainForm.ribbonStatusBar1.ItemLinks.Insert(2, bci);

            WorkSpace.ActiveDrawingBeforeLinkPointer += new AldaVio.Delegates.BeforeLinkPointersDelegate(WorkSpace_ActiveDrawingBeforeLinkPointer);
            WorkSpace.ActiveDrawingAfterLinkPointer += new AldaVio.Delegates.AfterLinkPointersDelegate(WorkSpace_ActiveDrawingAfterLinkPointer);
        }

        public void Unload(AldaVio.Interfaces.IWorkspace ws)
        {
            WorkSpace.MainForm.ribbonStatusBar1.ItemLinks.Remove(bil);
            bci = null;

            // A fresh delegate still unsubscribes, because delegate equality compares target and
            // method, which match those added in Load.
            WorkSpace.ActiveDrawingBeforeLinkPointer -= new AldaVio.Delegates.BeforeLinkPointersDelegate(WorkSpace_ActiveDrawingBeforeLinkPointer);
            WorkSpace.ActiveDrawingAfterLinkPointer -= new AldaVio.Delegates.AfterLinkPointersDelegate(WorkSpace_ActiveDrawingAfterLinkPointer);
        }

        private void WorkSpace_ActiveDrawingAfterLinkPointer(object sender, AldaVio.Delegates.LinkPointersEventArgs e)
        {
            // Unchecking the toggle turns both handlers into no-ops without unsubscribing them.
            if (bci.Checked == false)
                return;

            // Only pointers that already have a JF attribute are updated; the attribute is never
            // created here.
            if (e.SrcPointer.Attributes.FindTagName("JF") != null)
            {
                string jf = e.TheCable.SrcSysNameLocationPair;
                WorkSpace.Utilities.SafeSetAttributeValue(e.SrcPointer, "JF", jf);
            }
        }

        private void WorkSpace_ActiveDrawingBeforeLinkPointer(object sender, AldaVio.Delegates.LinkPointersEventArgs e)
        {
            if (bci.Checked == false)
                return;

            string str = e.TheCable.ToString();
            str += " - ";
            str += e.SrcPointer.ToString();
            str += " - ";
            str += e.SrcDocument.ToString();
            str += " - ";
            str += e.DestPointer.ToString();
            str += " - ";
            // With no destination document, the history line ends in a trailing " - ".
            if (e.DestDocument != null)
                str += e.DestDocument.ToString();

            WorkSpace.MainForm.CommandLine.AppendHistory(str);
        }
    }
}
