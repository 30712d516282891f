using System.Collections.Generic;
using AldaVio.Interfaces;

using AldaVio.Delegates;
using AldaVio.ProjectFile.DAL;
using System.Windows.Forms;
using AldaVio.ProjectFile;
using DevExpress.XtraBars;
using AldaVio.Rules.Events.Properties;

namespace AldaVio.Rules.Events
{
    /// <summary>
    /// Example plugin for AldaVio
    /// </summary>
   public class MyPlugin : IPluginCore
    {

        #region Private properties

        BarCheckItem bci = null; //our custom button
        BarItemLink bil = null;

        private Workspace WorkSpace { get; set; }
        #endregion

        /// <summary>
        ///  Simple permissions UI.  You're free to structure this as you wish.
        /// </summary>
        /// <param name="ws">Proxy object for the current work area</param>
        /// <param name="id">Username identity object</param>
        public bool HasPermissionToRun(IWorkspace ws, Identity id)
        {
            // Always true, so every user may run the plugin.
            return true;
        }

        /// <summary>
        /// Plugin loaded hook
        /// </summary>
        public void Load(IWorkspace ws)
        {
            // Keeps the concrete Workspace so its rule events and main form are reachable; a
            // different IWorkspace implementation fails this cast.
            WorkSpace = (Workspace)ws;

            bci = new BarCheckItem();
            bci.Caption = "Rules Enabled";
            bci.Name = "MyNameToRemember";
            bci.Glyph = Resources.Run_Rules_Now;
            bci.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
            bci.Visibility = BarItemVisibility.Always;
            // The toggle starts on, so the handlers take over system naming as soon as the plugin
            // loads.
            bci.Checked = true;
            // Inserts at index 2 of the status bar links, so the bar must already hold at least
            // two links.
            bil = WorkSpace.MainForm.ribbonStatusBar1.ItemLinks.Insert(2, bci);

            WorkSpace.ApplyCableNoAssignRuleAfterEdit += new ApplyRuleAssignCableAfterEditeDelegate(WorkSpace_ApplyCableNoAssignRuleAfterEdit);
            WorkSpace.ApplyCableNoAssignRuleBeforeEdit += new ApplyRuleAssignCableBeforeEditeDelegate(WorkSpace_ApplyCableNoAssignRuleBeforeEdit);
            WorkSpace.ApplyRuleAssignSysNameAfterEdit += new ApplyRuleAssignSysNameAfterEditeDelegate(WorkSpace_ApplyRuleAssignSysNameAfterEdit);
            WorkSpace.ApplyRuleAssignSysNameBeforeEdit += new ApplyRuleAssignSysNameBeforeEditeDelegate(WorkSpace_ApplyRuleAssignSysNameBeforeEdit);

        }

        /// <summary>
        /// Plugin unloaded hook
        /// </summary>
        public void Unload(IWorkspace ws)
        {
            // The link returned by Insert is kept so the same link can be removed here; the item
            // itself is only released.
            WorkSpace.MainForm.ribbonStatusBar1.ItemLinks.Remove(bil);
            bci = null;

            // Removal builds new delegates from the same methods; delegate equality on target and
            // method lets these remove the handlers added in Load.
            WorkSpace.ApplyCableNoAssignRuleAfterEdit -= new ApplyRuleAssignCableAfterEditeDelegate(WorkSpace_ApplyCableNoAssignRuleAfterEdit);
            WorkSpace.ApplyCableNoAssignRuleBeforeEdit -= new ApplyRuleAssignCableBeforeEditeDelegate(WorkSpace_ApplyCableNoAssignRuleBeforeEdit);
            WorkSpace.ApplyRuleAssignSysNameAfterEdit -= new ApplyRuleAssignSysNameAfterEditeDelegate(WorkSpace_ApplyRuleAssignSysNameAfterEdit);
            WorkSpace.ApplyRuleAssignSysNameBeforeEdit -= new ApplyRuleAssignSysNameBeforeEditeDelegate(WorkSpace_ApplyRuleAssignSysNameBeforeEdit);
        }


        void WorkSpace_ApplyRuleAssignSysNameBeforeEdit(object sender, ApplySysNameRuleEventArgs e)
        {
            // While the toggle is off the handler returns before touching the event, so the
            // built-in naming rule runs as usual.
            if (!bci.Checked) return;
            Workspace ws = sender as Workspace;
            if (ws == null) return;

            e.TheSystem.User4 = "Something";
            // Setting Handled stops the built-in rule from assigning the system name, so the name
            // stays blank unless this handler sets one; only User4 is written here.
            e.Handled = true;//this cancels the behavior by the inbuilt rule that assigns system name - so better check to ensure this is needed - otherwise you 
            //will have a blank system name

        }

        void WorkSpace_ApplyRuleAssignSysNameAfterEdit(object sender, ApplySysNameRuleEventArgs e)
        {

        }

        void WorkSpace_ApplyCableNoAssignRuleBeforeEdit(object sender, ApplyCableRuleEventArgs e)
        {

        }

        void WorkSpace_ApplyCableNoAssignRuleAfterEdit(object sender, ApplyCableRuleEventArgs e)
        {

        }
    }
}
