using System;
using AldaVio;
using AldaVio.Interfaces;
using System.Windows.Forms;
using AldaVio.HelperClasses;

namespace ProjectDataAccessExample
{
    public class MyPlugin : IPluginCore
    {
        private CommandInfo ci = null;

        public bool HasPermissionToRun(AldaVio.Interfaces.IWorkspace ws, AldaVio.Identity id)
        {
            return true;
        }

        public void Load(AldaVio.Interfaces.IWorkspace ws)
        {
            MessageBox.Show("Loading ProjectDataAccessExample");
            
            // Create the command and register this function
            this.ci = new CommandInfo();
            // These strings must match this assembly, this class and the static TestPDA method, or
            // the registered command cannot be bound to code.
            this.ci.Assembly = "ProjectDataAccessExample.Plugin.Dll";
            this.ci.NameSpaceAndClass = "ProjectDataAccessExample.MyPlugin";
            this.ci.MethodName = "TestPDA";
            this.ci.CommandLongName = "Test Project Data Access";
            this.ci.CommandAlt = "testpda";
            this.ci.ShortCut = "testpda";
            ws.Commands.RegisterCommand(this.ci);
        }

        public void Unload(AldaVio.Interfaces.IWorkspace ws)
        {
            // Unregisters the same CommandInfo instance that Load registered.
            ws.Commands.UnRegisterCommand(this.ci);
        }

        public static void TestPDA(AldaVio.Workspace ws)
        {
            // Without an open project there is no project connection for the collections below.
            if (ws.CurrentProjectLocation == null)
            {
                MessageBox.Show("This function requires an active project");
                return;
            }

            // We'll add a new Systems collection but not associate it
            // with the workspace's DataAccess property.

            AldaVio.ProjectFile.DAL.SystemsCollection collection =
                new AldaVio.ProjectFile.DAL.SystemsCollection(ws.CurrentProjectConnection);

            // At project open, AldaVio opens a new connection to the Project file
            // for shared access by all functions that need to open/query/close.
            // Project connection is made using an SQLite connection string and
            // established by SQLite libraries and EntitySpaces APIs.

            // We could query all project systems with the following query.
            // This would bring all systems in the project file into memory.
            // It could be useful if you need the data frequently, but running
            // Load() with no query repeatedly would eat memory and be slow.

            if (collection.LoadAll())
            {
                MessageBox.Show(String.Format("Project Systems Collection contains {0} records",
                    collection.Count.ToString()));

                foreach (AldaVio.ProjectFile.DAL.Systems s in collection)
                {
                    if (String.IsNullOrEmpty(s.Sysname))
                        continue;

                    // Lower-casing makes the match case-insensitive, while the query below
                    // compares Sysname to "SRVR-08" exactly as written.
                    if (s.Sysname.ToLower() == "srvr-08")
                    {
                        MessageBox.Show("Found SRVR-08");
                        break;
                    }
                }
            }
            else
            {
                MessageBox.Show("Project Systems collection is empty");
            }

            // We could also execute a more specific query, smaller collection, more efficient
            // Reusing a collection is generally considered a bad idea in EntitySpaces; see
            // http://www.entityspaces.net/portal/Performance/StopReusingaBusinessObject%28EntityCollection%29/tabid/79/Default.aspx

            // So make a new one for your query.

            collection = new AldaVio.ProjectFile.DAL.SystemsCollection(ws.CurrentProjectConnection);
            collection.Query.Where(collection.Query.Sysname == "SRVR-08");
            if (collection.Query.Load())
            {
                // Query.Load() returning true means at least one row matched, so collection[0]
                // exists here; the cable list can still be empty, hence the count check.
                if (collection[0].SysnamesCablesSysnamesCollectionBySysNameID.Count > 0)
                {
                    MessageBox.Show(collection[0].SysnamesCablesSysnamesCollectionBySysNameID[0].CableNumber);
                }
            }
            else
            {
                MessageBox.Show("couldn't find SRVR-08");
            }

            // Inserting a new entity
            AldaVio.ProjectFile.DAL.Systems newSystem = ws.DataAccess.SystemsCollection.AddNew();
            // Only the current second (0-59) makes the name vary, so two runs within the same
            // second, or a minute apart, build the same name, e.g. "MyName-7".
            newSystem.Sysname = String.Format("MyName-{0}", DateTime.UtcNow.Second.ToString());
            newSystem.Alias = "My Alias";
            newSystem.Location = "my Location";
            newSystem.Manufacturer = "My Manu";
            newSystem.EquipmentName = "my Equip";
            ws.DataAccess.SystemsCollection.Save();

            MessageBox.Show(String.Format("Added a new record named {0} and saved it. Now will will show it in the database.",
                newSystem.Sysname));
            Utilities util = new Utilities(ws);
            util.ZoomShowSystemInDatabase(newSystem, newSystem.es.Meta.Columns["SysName"]);

            // Raised after the save so that views bound to the workspace data reload and pick up
            // the new record.
            ws.DataAccess.EmitNeedsRefresh();
        }
    }
}
