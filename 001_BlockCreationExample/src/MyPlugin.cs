/*
 * Registers a command that inserts a red stock-shape block at the drawing origin for the first
 * equipment record whose name starts with "Image". Load builds a CommandInfo naming the static
 * MyCreateBlock method, keeps it in the ci field and registers it. Unload unregisters that same
 * stored object, so Load must run first. MyCreateBlock checks for an active drawing, prepares
 * block defaults and display settings, loads the matching equipment, flags all its inputs and
 * outputs as selected, and passes them with a translated system record to CreateBlockInDrawing.
 */
using System.Linq;
using AldaVio;
using AldaVio.Enums;
using AldaVio.GlobalDataAccess;

namespace BlockCreationExample
{
    public class MyPlugin : AldaVio.Interfaces.IPluginCore
    {
        public bool HasPermissionToRun(AldaVio.Interfaces.IWorkspace ws, AldaVio.Identity id)
        {
            // Permission is granted to every workspace and identity; nothing is checked.
            return true;
        }

        public void Load(AldaVio.Interfaces.IWorkspace ws)
        {
            ci = new CommandInfo();
            // The handler is bound by these strings rather than by a delegate, so renaming the
            // assembly, class or MyCreateBlock means updating them here.
            ci.Assembly = "BlockCreationExample.Plugin.Dll";
            ci.NameSpaceAndClass = "BlockCreationExample.MyPlugin";
            ci.MethodName = "MyCreateBlock";
            ci.CommandLongName = "Test Block Creation";
            ci.CommandAlt = "";
            ci.ShortCut = "tbc";
            ws.Commands.RegisterCommand(ci);
       }

        public void Unload(AldaVio.Interfaces.IWorkspace ws)
        {
            // Removes the exact instance registered in Load; if Load never ran, ci is still null
            // here.
            ws.Commands.UnRegisterCommand(ci);
        }

        public static void MyCreateBlock(AldaVio.Workspace ws)
        {
            //check to see if there is an open drawing
            if (!AldaVio.Commands.IsActiveDrawing(ws, true)) 
                return;

            //assume you have blocks
            AldaVio.ValidateDwg.EnsureAldaVioDefaults(
                ws.ActiveDrawing,
                AldaVio.HelperClasses.Paths.GetSupportPath("%BLOCKS%"));

            AldaVio.CreateBlock cb = new AldaVio.CreateBlock(ws);
            cb.VD = ws.ActiveDrawing;
            
            // The block uses stock shape 0 with a body width of 500 and a red body color.
            AldaVio.DisplayPropertyInfo dpi = new DisplayPropertyInfo(PresetModes.BlockProperties);
            dpi.BodyWidth = 500;
            dpi.CreationMode = CreationModes.WithStockShape;
            dpi.StockShapeNumber = 0;
            VectorDraw.Professional.vdObjects.vdColor bodyColor = new VectorDraw.Professional.vdObjects.vdColor(System.Drawing.Color.Red);
            bodyColor.Palette = new VectorDraw.Professional.vdObjects.vdPalette();
            dpi.BodyColor = bodyColor;

            //get equipment
            AldaVio.GlobalDataAccess.EquipmentCollection equipmentCollection = new EquipmentCollection();
            // The query runs on the same connection name as the workspace's global equipment
            // connection.
            equipmentCollection.es.Connection.Name = ws.GlobalEquipmentConnection.Name;
            // The % wildcard matches any name beginning with "Image", so several records may load;
            // only the first one is used below.
            equipmentCollection.Query.Where(equipmentCollection.Query.EquipmentName.Like("Image%"));
            if (equipmentCollection.Query.Load() == false)
            {
                System.Windows.Forms.MessageBox.Show("Unable to find equipment named Image%");
                return;
            }
            Equipment eq = equipmentCollection.FirstOrDefault();

            //get all inputs and outputs from the equipment
            AldaVio.GlobalDataAccess.InputsCollection inputsCollection = 
                eq.InputsCollectionByFKEquip;
            
            // Inputs and outputs are flagged on the equipment object itself, which is passed to
            // CreateBlockInDrawing afterwards.
            foreach (AldaVio.GlobalDataAccess.Inputs input in inputsCollection)
            {
                input.IsSelected = true;
            }

            //get outputs from equipment            
            AldaVio.GlobalDataAccess.OutputsCollection outputsCollection =
                eq.OutputsCollectionByFkEquipment;           

            foreach (AldaVio.GlobalDataAccess.Outputs output in outputsCollection)
            {
                output.IsSelected = true;
            }

            //create a new ProjectFile.DAL.Systems object
            AldaVio.ProjectFile.DAL.Systems sys =
                new AldaVio.ProjectFile.DAL.Systems();
            // Each field gets the translated text for its key, so the labels follow the current
            // translation.
            sys.Sysname = AldaVio.Translation.xlate.TR("SysName");
            sys.Alias = AldaVio.Translation.xlate.TR("Alias");
            sys.Location = AldaVio.Translation.xlate.TR("Location");
        

            //Create the block in the drawing
            VectorDraw.Professional.vdFigures.vdInsert blockInsert =
                cb.CreateBlockInDrawing(
                true,
                new VectorDraw.Geometry.gPoint(0, 0, 0),
                null,
                true,
                dpi,
                sys,
                eq
                );
        }


        /// <summary>
        /// Set by Load and read by Unload, so both work on the same registered command.
        /// </summary>
        AldaVio.CommandInfo ci = null;
    }
}
