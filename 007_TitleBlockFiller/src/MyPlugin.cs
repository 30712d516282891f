/*
 * Registers a workspace command that writes company and drawing details into title block
 * attributes of the active drawing. Load builds a CommandInfo, keeps it in the ci field and
 * registers it, and Unload unregisters that same object. The host finds the static FillTitleBlocks
 * by its assembly, class and method names, and the shortcut is "tbf". FillTitleBlocks checks for
 * an active drawing and project, reads contact values from application settings and takes the
 * drawing name from the hosting form. It then walks each paper-space layout and fills every block
 * insert whose block name contains "ansi".
 */
namespace TitleBlockFiller
{
    using DevExpress.XtraEditors;
    using VectorDraw.Professional.vdFigures;
    using VectorDraw.Professional.vdPrimaries;
    using AldaVio;
    using AldaVio.DrawingForm;
    using AldaVio.Interfaces;
    using AldaVio.ProjectFile.DAL;
    using AldaVio.Translation;
    using System.IO;
    using System.Windows.Forms;

    public class MyPlugin :IPluginCore
    {
        /// <summary>
        /// Grants permission whatever the workspace or identity.
        /// </summary>
        public bool HasPermissionToRun(IWorkspace ws, AldaVio.Identity id)
        {
            return true;
        }

        /// <summary>
        /// Holds the CommandInfo that Load registered so that Unload removes the same instance; it
        /// is null until Load runs.
        /// </summary>
        private CommandInfo ci = null;

        public void Load(IWorkspace ws)
        {
            ci = new CommandInfo();
            // Assembly, NameSpaceAndClass and MethodName must match this assembly, this class and
            // the static FillTitleBlocks method below.
            ci.Assembly = "TitleBlockFiller.Plugin.Dll";
            ci.NameSpaceAndClass = "TitleBlockFiller.MyPlugin";
            ci.MethodName = "FillTitleBlocks";
            ci.CommandLongName = "Fill Title Blocks";
            ci.CommandAlt = "";
            ci.ShortCut = "tbf";
            ws.Commands.RegisterCommand(ci);
        }

        public void Unload(IWorkspace ws)
        {
            ws.Commands.UnRegisterCommand(ci);
        }

        public static void FillTitleBlocks(Workspace ws)
        {
            // Stops with a translated message when no drawing is open, because the later steps
            // read its layouts and form.
            if (ws.ActiveDrawing == null)
            {
                XtraMessageBox.Show(ws.MainForm, "Must have an active drawing".TR());
                return;
            }

            // Stops without doing anything more when the project check fails.
            if (!Commands.IsActiveProject(ws, true))
            {
                return;
            }

            //app settings
            var companyName = ws.Settings.ApplicationSettings.CompanyName;
            var address = ws.Settings.ApplicationSettings.Address1;
            var address2 = ws.Settings.ApplicationSettings.Address2;
            var city = ws.Settings.ApplicationSettings.City;
            var state = ws.Settings.ApplicationSettings.State;
            var zip = ws.Settings.ApplicationSettings.Zip;
            var phone = ws.Settings.ApplicationSettings.Phone;
            var fax = ws.Settings.ApplicationSettings.Fax;
            var siteAddress = ws.Settings.ApplicationSettings.WebAddress;
            
            //find drawings item
            string DwgName = null;
            // The form that hosts the drawing's action control supplies the drawings item; DwgName
            // stays null when the form has none.
            var frmDraw = (frmDraw)ws.ActiveDrawing.ActionControl.FindForm();
            if (frmDraw.DrawingsItem != null)
            {
                DwgName = ((esDrawings)frmDraw.DrawingsItem).DrawingName;
            }
            
            //title block attribute filler
            var layOutCol = ws.ActiveDrawing.LayOuts;
            foreach (vdLayout layout in layOutCol)
            {
                // Skips model space, so only paper-space layouts are searched for title blocks.
                if (layout.IsModel)
                {
                    continue;
                }

                foreach (vdFigure ent in layout.Entities)
                {
                    if (ent is vdInsert) // title blocks
                    {
                        var insert = (vdInsert)ent;
                        // Lowercasing makes the match case-insensitive: a block named
                        // "ANSI_D_Title" is filled, "ISO_A1" is not.
                        if (insert.Block.Name.ToLower().Contains("ansi")) // If this is our title block
                        {
                            // Fill them
                            ws.Utilities.SafeSetAttributeValue(insert, "Company", companyName);
                            // A DwgName of "A-101.dwg" puts "A-101" in both number attributes,
                            // while Sheet gets the full "A-101.dwg".
                            ws.Utilities.SafeSetAttributeValue(insert, "DWG_Number", System.IO.Path.GetFileNameWithoutExtension(DwgName));
                            ws.Utilities.SafeSetAttributeValue(insert, "DWG_Number2", System.IO.Path.GetFileNameWithoutExtension(DwgName));
                            ws.Utilities.SafeSetAttributeValue(insert, "Sheet", DwgName);
                            ws.Utilities.SafeSetAttributeValue(insert, "Address", address);
                            // Joins the parts into one line, for example "Springfield, IL 62701 -
                            // 555-0100".
                            ws.Utilities.SafeSetAttributeValue(insert, "Address2", city + ", " + state + " " + zip + " - " + phone);
                            
                            // so there are missing attributes
                            ws.Utilities.SafeSetAttributeValue(insert, "NonExistantAttribute", "Doesn't matter text");

                            // These steps run for each matching insert, so the drawing is redrawn
                            // once per title block that is filled.
                            insert.Update();
                            insert.Invalidate();
                            ws.ActiveDrawing.Redraw(true);
                        }
                    }
                }
            }
        }
    }
}
