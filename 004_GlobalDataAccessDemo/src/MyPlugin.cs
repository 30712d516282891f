using System;
using System.Linq;
using System.Windows.Forms;

namespace GlobalDataAccessDemo
{

	/// <summary>
	/// Summary description for MyPlugin.
	/// </summary>
	public class MyPlugin : AldaVio.Interfaces.IPluginCore {
		/// <summary>
		/// Kept in a field so Unload unregisters the same CommandInfo that Load registered.
		/// </summary>
		private AldaVio.CommandInfo ci = null;

		public bool HasPermissionToRun( AldaVio.Interfaces.IWorkspace ws, AldaVio.Identity id )
		{
			// Yes, anyone can run the code
			return true;
		}

		public void Load(AldaVio.Interfaces.IWorkspace ws)
		{
			ci = new AldaVio.CommandInfo();
			ci.Assembly = "GlobalDataAccessExample.Plugin.DLL";
			ci.NameSpaceAndClass = "GlobalDataAccessDemo.MyPlugin";
			// MethodName and NameSpaceAndClass must match the static method below and this class,
			// so keep them in step when renaming either.
			ci.MethodName = "GlobalDataAccessDemo";
			ci.CommandLongName = "GlobalDataAccessDemo";
			ci.CommandAlt = "";
			ci.ShortCut = "gdad";
			ws.Commands.RegisterCommand(ci);
		}

		public void Unload(AldaVio.Interfaces.IWorkspace ws)
		{
			ws.Commands.UnRegisterCommand(ci);
		}

		/// <summary>
		/// Runs when the user enters the registered command or its gdad shortcut.
		/// </summary>
		public static void GlobalDataAccessDemo(AldaVio.Workspace ws)
		{
			// We refer to the Manufacturers table in the Global Database
			AldaVio.GlobalDataAccess.ManufacturersCollection mc = new AldaVio.GlobalDataAccess.ManufacturersCollection(ws.GlobalEquipmentConnection);

			// Order our new download by name
			mc.Query.OrderBy(mc.Query.ManufacturerName, EntitySpaces.DynamicQuery.esOrderByDirection.Ascending);

			AldaVio.GlobalDataAccess.EquipmentCollection equipment;

			if( mc.Query.Load() ) // the Load method grabs our data from the database, using default query criteria and our .OrderBy.
			{

				MessageBox.Show(String.Format("We have loaded the Manufacturers Database which has {0} records in it.", mc.Count));
				// Because of the OrderBy above, mc[0] is the manufacturer whose name sorts first.
				if( mc[0].EquipmentCollectionByFKManufacturer.Count > 0 )
				{
					MessageBox.Show(String.Format("The first manufactuer is {0} and its first equipment is {1}", mc[0].ManufacturerName,
						mc[0].EquipmentCollectionByFKManufacturer[0].EquipmentName) );
				}
				MessageBox.Show("We will now output all manufacturers and their equipment to the CommandLine History.\nUse the splitter bar to expand the CommandLine History (at the bottom of your screen).");
				foreach( AldaVio.GlobalDataAccess.Manufacturers Manu in mc )
				{
					ws.MainForm.CommandLine.AppendHistory(String.Format("{0}", Manu.ManufacturerName) );
					foreach( AldaVio.GlobalDataAccess.Equipment eq in Manu.EquipmentCollectionByFKManufacturer)
					{
						// The tab indents each product under its manufacturer's name in the
						// history.
						ws.MainForm.CommandLine.AppendHistory(String.Format("\t{0}", eq.EquipmentName) );
					}
				}
			} else
			{
				MessageBox.Show("Manufacturers collection is empty");
			}
			MessageBox.Show("Now let's send something back to the database");
			equipment = new AldaVio.GlobalDataAccess.EquipmentCollection(ws.GlobalEquipmentConnection);
			if( equipment.LoadAll() )
			{

				AldaVio.GlobalDataAccess.Equipment eq1 = equipment.FirstOrDefault();
				eq1.User4 = "FRED";
				// The change to eq1 is written through the collection that loaded it, not through
				// eq1 itself.
				equipment.Save();
				MessageBox.Show(String.Format("We set User4 to Fred on {0}", eq1.ToString() ));
			}

			MessageBox.Show("now let's use a query to get back our Fred record");
			// A fresh collection is built so the query starts with no rows or criteria left over
			// from the LoadAll above.
			equipment = new AldaVio.GlobalDataAccess.EquipmentCollection(ws.GlobalEquipmentConnection);
			// This filter matches the value written by the Save step above, so the saved row is
			// expected back.
			equipment.Query.Where(equipment.Query.User4 == "FRED");
			if( equipment.Query.Load() )
			{

				MessageBox.Show( String.Format("We found User4 = Fred on {0}",
					equipment.FirstOrDefault().ToString()));
			}

			// This last line causes AldaVio to reload the data, so that the user will un-elicit a save confirmation message.
			ws.DataAccess.EmitNeedsRefresh();

		}

	}
}
