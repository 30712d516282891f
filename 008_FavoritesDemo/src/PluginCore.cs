/*
 * Adds a docked favorites panel and a drawing context-menu item to the host workspace, and saves
 * selected block inserts as drawing files in favorites folders. Load finds or creates the dock
 * panel, fills it with a ucFavorites control, subscribes three workspace events and registers a
 * command; Unload undoes the subscriptions and the registration and disposes the control, so it
 * must follow Load on the same workspace. Each context-menu query rebuilds one menu item. Clicking
 * it asks which of the global, user and project folders to use, creates any missing ones, writes
 * each selected insert's block entities to a file named after the block in every chosen folder,
 * and then refreshes the tree.
 */
using AldaVio.Interfaces;
using AldaVio;
using AldaVio.Delegates;
using VectorDraw.Professional.vdFigures;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Professional.vdCollections;
using System.IO;
using System;


namespace FavoritesDemo
{
    /// <summary>
    /// The fields carry state from Load to the event handlers: they read workSpace and myControl,
    /// so none of them works until Load has set these.
    /// </summary>
    public class PluginCore : IPluginCore
    {
            #region Private members

        /// <summary>
        /// Created in Load and disposed in Unload; the handlers call UpdateTree and set Enabled on
        /// it.
        /// </summary>
        ucFavorites myControl = null;
        DevExpress.XtraBars.Docking.DockPanel favoritesPanel = null;
        /// <summary>
        /// Replaced each time the context menu is queried, so it holds only the most recently built
        /// menu item.
        /// </summary>
        DevExpress.XtraBars.BarButtonItem buttonItem = null;
        AldaVio.Workspace workSpace = null;
        /// <summary>
        /// Fixed identity of the favorites panel, used to find a panel already in the dock manager
        /// instead of adding a second one.
        /// </summary>
        private Guid panelGuid;
        // Kept so Unload unregisters the same CommandInfo that Load registered.
        CommandInfo ci = null;
        #endregion Private members

        #region Public properties
        public DevExpress.XtraBars.Docking.DockPanel FavoritesPanel
        {
            get { return favoritesPanel; }
        }
        #endregion Public properties

        #region IPluginCore Members

        /// <summary>
        /// Permission depends only on the workspace's app mode: true for Pro, ProState and
        /// ProjectsOnly, false for any other mode. The identity is ignored.
        /// </summary>
        public bool HasPermissionToRun(IWorkspace ws, Identity id)
        {
            
            return ((ws.AppMode == AppModes.Pro) ||
                (ws.AppMode == AppModes.ProState) ||
                (ws.AppMode == AppModes.ProjectsOnly));
        }

        public void Load(IWorkspace ws)
        {
            workSpace = (AldaVio.Workspace)ws;
            DevExpress.XtraBars.Docking.DockManager dm = ws.MainForm.TheDockManager;

            // Create the Favorites Panel
            favoritesPanel = null;
            // The search below matches panels by this ID. Changing the value makes Load add a new
            // panel rather than reuse the existing one.
            panelGuid = new Guid("{752E4DF4-D48E-41F4-9EE9-F6F146A87AE1}");
            foreach (DevExpress.XtraBars.Docking.DockPanel dockPanel in dm.Panels)
            {
                if (dockPanel.ID==panelGuid)
                {
                    favoritesPanel = dockPanel;
                    break;
                }
            }
            //Create the favorites panel if not existed.
            if (FavoritesPanel == null)
            {
                
                
                // New panels start docked on the left and are moved into a tab group further down.
                favoritesPanel = dm.AddPanel(DevExpress.XtraBars.Docking.DockingStyle.Left);
                favoritesPanel.Text = AldaVio.Translation.xlate.TR("Favorites Demo");
                favoritesPanel.Hint = "Favorites Demo";
                favoritesPanel.ID = panelGuid;
                // ShowFavoritesDemo looks the panel up by this Name, so the two strings must stay
                // identical.
                favoritesPanel.Name = "FavoritesDemo";


                #region Add a Panel Image
                // Magenta pixels in the resource image are treated as transparent. The returned
                // index is what links the image to the panel.
                int image = ws.MainForm.ilToolWindow.Images.Add(
                    FavoritesDemo.Properties.Resources.asterisk,System.Drawing.Color.Magenta);


                favoritesPanel.ImageIndex = image;


                #endregion

                // Tabs the new panel next to the panel keyed "ProjectExplorer". This runs only
                // when the panel was just created, so a reused panel keeps its current docking.
                favoritesPanel.DockAsTab( ws.MainForm.TheDockManager.Panels["ProjectExplorer"]);
            }


            // Create the favorites control and add to the Favorites Panel
            myControl = new ucFavorites();
            // The workspace is assigned before InitializeControl runs, so the control can reach
            // the workspace during initialization.
            myControl.WorkSpace= (AldaVio.Workspace)ws;
            
            favoritesPanel.Controls.Add(myControl);
            // Fill docking makes the control track the panel's size.
            myControl.Dock = System.Windows.Forms.DockStyle.Fill;

            // Subscribe to events that we need
            ((AldaVio.Workspace)ws).ActiveDrawingQueryContextPopupMenuItems +=
                                        new WCGenericEventHandler(PluginCore_ActiveDrawingQueryContextPopupMenuItems);
            ((AldaVio.Workspace)ws).CurrentProjectConnectionChanged +=
                                      new WCCurrentProjectChangedDelegate(PluginCore_CurrentProjectConnectionChanged);
            ((AldaVio.Workspace)ws).MainForm.TheTabManager.SelectedPageChanged +=
                                      new EventHandler(TheTabManager_SelectedPageChanged);

            // Initialize the control
            myControl.InitializeControl();

            // The command's fields tie the shortcut "favs" to the static ShowFavoritesDemo method.
            ci = new CommandInfo();
            // Assembly, NameSpaceAndClass and MethodName must match this assembly, this class and
            // the static ShowFavoritesDemo method below.
            ci.Assembly = "FavoritesDemo.Plugin.Dll";
            ci.NameSpaceAndClass = "FavoritesDemo.PluginCore";
            ci.MethodName = "ShowFavoritesDemo";
            ci.CommandLongName = "Show Favorites Demo";
            ci.CommandAlt = "";
            ci.ShortCut = "favs";
            ws.Commands.RegisterCommand(ci);
        }

        /// <summary>
        /// Each removal uses a new delegate instance. This still detaches the handler because
        /// delegates to the same method on the same instance compare equal.
        /// </summary>
        public void Unload(IWorkspace ws)
        {
            // Remove events
            ((AldaVio.Workspace)ws).CurrentProjectConnectionChanged -=
                                      new WCCurrentProjectChangedDelegate(PluginCore_CurrentProjectConnectionChanged);
            ((AldaVio.Workspace)ws).ActiveDrawingQueryContextPopupMenuItems -=
                                new WCGenericEventHandler(PluginCore_ActiveDrawingQueryContextPopupMenuItems);
            ((AldaVio.Workspace)ws).MainForm.TheTabManager.SelectedPageChanged -=
                                      new EventHandler(TheTabManager_SelectedPageChanged);

            // Unregisters the same CommandInfo object that Load registered.
            ws.Commands.UnRegisterCommand(ci);

            // Dispose the control
            myControl.Hide();
            // After disposal the control cannot be used again, so a later Load creates a new one.
            myControl.Dispose();
        }
        #endregion IPluginCore Members

        #region Event handlers
        /// <summary>
        /// Runs whenever the drawing's context menu is built. The sender is expected to be the
        /// popup menu, and the cast throws for any other type.
        /// </summary>
        private void PluginCore_ActiveDrawingQueryContextPopupMenuItems(object sender, WCGenericEventArgs e)
        {
            PopupMenu cm = (PopupMenu)sender;
            if (cm == null) return;

            // search for an existing menu item that we may have added before
            string itemText = "Add to Favorites - Demo";
            // Removes the item added by an earlier query, so repeated menus never show duplicates.
            // The break stops the foreach right after the collection changes.
            foreach (DevExpress.XtraBars.BarItemLink bil in cm.ItemLinks)
            {
                DevExpress.XtraBars.BarItem bbi = bil.Item;
                if (bbi.Caption == itemText)
                {
                    cm.ItemLinks.Remove(bil);
                    bbi.Dispose();
                    break;
                }
            }

            // Add an Add to Favorites menu item to the context menu
            buttonItem = new DevExpress.XtraBars.BarButtonItem(cm.Manager, itemText);
            buttonItem.Glyph = FavoritesDemo.Properties.Resources.asterisk;
            cm.ItemLinks.Add(buttonItem);
            // The handler is attached to the new item each time the menu is built; the item
            // removed above is disposed, and its handler goes with it.
            buttonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(AddToFavs_ItemClick);

            // The item stays visible but is disabled when nothing in the active drawing is
            // grip-selected at the moment the menu is built.
            vdSelection selection = workSpace.ActiveDrawing.GetGripSelection();
            if (selection.Count < 1)
            {
                buttonItem.Enabled = false;
            }
        }

        /// <summary>
        /// The click handler runs in three phases: choose folders, create any that are missing,
        /// then write every selected insert to each chosen folder.
        /// </summary>
        private void AddToFavs_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            using frmSelectSwitch fSS = new frmSelectSwitch(workSpace);
            // Cancelling the dialog ends the handler before any folder is created or any file is
            // written.
            if (System.Windows.Forms.DialogResult.Cancel == fSS.ShowDialog()) return;

            string globalFavsDir = fSS.beGlobal.Text;
            string userFavsDir = fSS.beUser.Text;

            // Stays null unless a project is active, so the project folder is used only in that
            // case.
            string projFavsDir = null;
            if (Commands.IsActiveProject(workSpace, false))
            {
                projFavsDir = fSS.beProject.Text;
            }

            // attempt to create
            if (fSS.ceGlobal.Checked && !Directory.Exists(globalFavsDir))
            {
                // A folder that fails to be created shows the OS message and aborts the whole
                // click, so no files are written to any folder.
                try
                {
                    Directory.CreateDirectory(globalFavsDir);
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show("Global Favorites Directory creation failed. The OS says:\n" + ex.Message);
                    return;
                }
            }
            if (fSS.ceUser.Checked && !Directory.Exists(userFavsDir))
            {
                try
                {
                    Directory.CreateDirectory(userFavsDir);
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show("User Favorites Directory creation failed. The OS says:\n" + ex.Message);
                    return;
                }
            }
            // The project folder is checked only while a project is active, because projFavsDir
            // was left null otherwise.
            if (Commands.IsActiveProject(workSpace, false))
            {
                if (fSS.ceProject.Checked && !Directory.Exists(projFavsDir))
                {
                    try
                    {
                        Directory.CreateDirectory(projFavsDir);
                    }
                    catch (Exception ex)
                    {
                        XtraMessageBox.Show("Project Favorites Directory creation failed. The OS says:\n" + ex.Message);
                        return;
                    }
                }
            }

            // now write out the selected insert[s]
            AldaVio.DrawingForm.frmDraw fDraw = workSpace.ActiveDrawing.ActionControl.FindForm() as AldaVio.DrawingForm.frmDraw;
            // Without a drawing form that owns the action control, there is no selection to write,
            // so the handler returns without refreshing the tree.
            if (fDraw == null) return;

            vdSelection selection = fDraw.GetGripSelection(true);
            foreach (vdFigure fig in selection)
            {
                // Only block inserts are written; other selected figures are skipped.
                if (!(fig is vdInsert)) continue;

                vdInsert ins = fig as vdInsert;
                if (ins == null) continue;

                // The file is named after the block, not the insert. For example, two selected
                // inserts of block "Door" both map to "Door.dwg", so the second one meets the
                // overwrite prompt.
                string fileName = string.Format("{0}.dwg", ins.Block.Name);
                string savePath = null;
                if (fSS.ceGlobal.Checked)
                {
                    savePath= System.IO.Path.Combine(globalFavsDir, fileName);
                    // Keeps asking until the path is free or the user chooses. Yes overwrites.
                    // Cancel ends the whole click, including the remaining inserts and the tree
                    // refresh. No asks for a new name, which the loop then checks again.
                    while (System.IO.File.Exists(savePath))
                    {
                        System.Windows.Forms.DialogResult dr = XtraMessageBox.Show(
                        String.Format("The file at {0}\nalready exists.\n\nOverwrite?", savePath),
                        "File Exists",
                        System.Windows.Forms.MessageBoxButtons.YesNoCancel);

                        if (dr == System.Windows.Forms.DialogResult.Yes) break;
                        if (dr == System.Windows.Forms.DialogResult.Cancel)return;

                        using frmInput fInput = new frmInput("Select New File Name", "Enter a new name for the file. You may click the [...] button to choose.", savePath);
                        if (System.Windows.Forms.DialogResult.Cancel == fInput.ShowDialog()) return;
                        // The entered name is not assumed to be free; the while condition tests it
                        // again.
                        savePath= fInput.EditValue;
                    }

                    // write out the block
                    ExplodeAndWriteToFile(ins,savePath);
                    workSpace.MainForm.CommandLine.AppendHistory(
                                string.Format("Added {0} to Global Favorites - Demo", savePath));
                }
                
                if (fSS.ceUser.Checked)
                {
                    savePath = System.IO.Path.Combine(userFavsDir, fileName);
                    while (System.IO.File.Exists(savePath))
                    {
                        System.Windows.Forms.DialogResult dr = XtraMessageBox.Show(
                        String.Format("The file at {0}\nalready exists.\n\nOverwrite?", savePath),
                        "File Exists",
                        System.Windows.Forms.MessageBoxButtons.YesNoCancel);

                        if (dr == System.Windows.Forms.DialogResult.Yes) break;
                        if (dr == System.Windows.Forms.DialogResult.Cancel) return;

                        using frmInput fInput = new frmInput("Select New File Name", "Enter a new name for the file. You may click the [...] button to choose.", savePath);
                        if (System.Windows.Forms.DialogResult.Cancel == fInput.ShowDialog()) return;
                        savePath = fInput.EditValue;
                    }

                    // write out the block
                    ExplodeAndWriteToFile(ins, savePath);
                    workSpace.MainForm.CommandLine.AppendHistory(
                                string.Format("Added {0} to User Favorites - Demo", savePath));
                }

                // Without a project location the project step is skipped, and continue moves on to
                // the next insert.
                if (workSpace.CurrentProjectLocation == null) continue;
                if (fSS.ceProject.Checked)
                {
                    savePath = System.IO.Path.Combine(projFavsDir, fileName);
                    while (System.IO.File.Exists(savePath))
                    {
                        System.Windows.Forms.DialogResult dr = XtraMessageBox.Show(
                        String.Format("The file at {0}\nalready exists.\n\nOverwrite?", savePath),
                        "File Exists",
                        System.Windows.Forms.MessageBoxButtons.YesNoCancel);

                        if (dr == System.Windows.Forms.DialogResult.Yes) break;
                        if (dr == System.Windows.Forms.DialogResult.Cancel) return;

                        using frmInput fInput = new frmInput("Select New File Name", "Enter a new name for the file. You may click the [...] button to choose.", savePath);
                        if (System.Windows.Forms.DialogResult.Cancel == fInput.ShowDialog()) return;
                        savePath = fInput.EditValue;
                    }

                    // write out the block
                    ExplodeAndWriteToFile(ins, savePath);
                    workSpace.MainForm.CommandLine.AppendHistory(
                                string.Format("Added {0} to Project Favorites - Demo", savePath));

                }
            
            }

            // update the plugin control
            myControl.UpdateTree();
        }


        /// <summary>
        /// The favorites tree is rebuilt whenever the current project connection changes.
        /// </summary>
        private void PluginCore_CurrentProjectConnectionChanged(object sender, WCCurrentProjectChangedEventArgs e)
        {
            // update the plugin control
            myControl.UpdateTree();
        }


        /// <summary>
        /// The control is enabled only while the active MDI child is a drawing form. It is disabled
        /// when no child is active or the child is another kind of form.
        /// </summary>
        private void TheTabManager_SelectedPageChanged(object sender, EventArgs e)
        {
            if (workSpace.MainForm.ActiveMdiChild == null)
            {
                myControl.Enabled = false;
            }
            else
            {
                myControl.Enabled = workSpace.MainForm.ActiveMdiChild is AldaVio.DrawingForm.frmDraw;
            }
        }
        #endregion Event Handlers

        #region Drawing functions

        /// <summary>
        /// Writes out an insert to AldaVio supported drawing format as exploded.
        /// </summary>
        /// <remarks>Any entities that are inside the block will be selected and exploded. If the block is 
        /// a nested one, the nested blocks will remain as is.</remarks>
        /// <param name="ins">Insert to execute</param>
        /// <param name="savePath">Fully qualified save file path</param>
        private void ExplodeAndWriteToFile(vdInsert ins, string savePath)
        {
            // The temporary selection holds copies of the block's entities, so the write works on
            // clones and never hands over the block definition's own figures.
            vdSelection selection = new vdSelection("WriteSel");
            foreach (vdFigure v in ins.Block.Entities)
            {
                selection.AddItem(
                    (vdFigure)(v.Clone(workSpace.ActiveDrawing)), false, vdSelection.AddItemCheck.Nochecking);
            }
            // The base point is the origin. Because the copies come from the block definition, the
            // insert's own position, scale and rotation are not applied to the written file.
            workSpace.ActiveDrawing.CommandAction.CmdWriteBlock(selection, new VectorDraw.Geometry.gPoint(0,0), savePath);
        }



        /// <summary>
        /// Static so that the registered command can call it. It finds the panel by the Name
        /// "FavoritesDemo" set in Load, makes it visible and shows it.
        /// </summary>
        public static void ShowFavoritesDemo(AldaVio.Workspace ws)
        {
            ws.MainForm.TheDockManager.Panels["FavoritesDemo"].Visibility
                  = DevExpress.XtraBars.Docking.DockVisibility.Visible;
            ws.MainForm.TheDockManager.Panels["FavoritesDemo"].Show();
        }
        #endregion Drawing functions
    }
}
