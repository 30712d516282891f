/*
 * Runs the gdad and testpda commands in fresh HostSession instances and checks the messages they
 * produce against the seeded global and project data. It then reloads rows through the DAL
 * collections to confirm what each command wrote. In each test, a second session passes SQL to the
 * constructor or to OpenProject. That SQL deletes rows before the command runs, which drives the
 * empty or not-found branch.
 */
using System.Linq;
using System.Windows.Forms;
using AldaVio.GlobalDataAccess;
using AldaVio.ProjectFile.DAL;
using Xunit;

namespace AldaVio.Tests
{
    public class DataTests
    {
        [Fact]
        public void GlobalDataAccessListsManufacturersAndSavesFred()
        {
            using (var host = new HostSession())
            {
                host.Run("gdad");
                Assert.Contains("We have loaded the Manufacturers Database which has 3 records in it.", host.Shown);
                Assert.Contains("The first manufactuer is Acme Networks and its first equipment is Switch 24", host.Shown);
                var history = host.History;
                // Starting at the first manufacturer, History must hold each manufacturer name
                // followed by its equipment names prefixed with a tab. Take(5) covers exactly the
                // first two manufacturers.
                Assert.Equal(new[] { "Acme Networks", "\tSwitch 24", "Contoso Audio", "\tMixer 8", "\tAmplifier 2x100" },
                    history.Skip(history.IndexOf("Acme Networks")).Take(5));
                Assert.Contains(host.Shown, s => s.StartsWith("We found User4 = Fred on"));
                var fred = new EquipmentCollection(host.Ws.GlobalEquipmentConnection);
                fred.Query.Where(fred.Query.User4 == "FRED");
                Assert.True(fred.Query.Load());
                // Single throws unless exactly one equipment row matches, so only Mixer 8 may
                // carry that User4 value.
                Assert.Equal("Mixer 8", fred.Single().EquipmentName);
            }
            using (var host = new HostSession(globalSql: "DELETE FROM Manufacturers;"))
            {
                host.Run("gdad");
                Assert.Contains("Manufacturers collection is empty", host.Shown);
            }
        }

        [Fact]
        public void ProjectDataAccessFindsSrvr08AndAddsASystem()
        {
            using (var host = new HostSession())
            {
                host.Run("testpda");
                // Before any project is open, the command must stop with this as its last message.
                Assert.Equal("This function requires an active project", host.Shown.Last());
                host.OpenProject();
                host.Run("testpda");
                Assert.Contains("Project Systems Collection contains 3 records", host.Shown);
                Assert.Contains("Found SRVR-08", host.Shown);
                Assert.Contains("C-101", host.Shown);
                var systems = new SystemsCollection(host.Ws.CurrentProjectConnection);
                systems.LoadAll();
                var added = systems.Last();
                Assert.Equal(4, systems.Count);
                Assert.StartsWith("MyName-", added.Sysname);
                Assert.Equal("My Manu", added.Manufacturer);
                // The data access layer's own collection must see the added row too, not only a
                // fresh load from the connection.
                Assert.Equal(4, host.Ws.DataAccess.SystemsCollection.Count);
                var grid = host.Ws.MainForm.MdiChildren.Single(f => f.Text == "Database - Systems").Controls.OfType<DataGridView>().Single();
                // The command must leave the Systems grid with its current cell on the SysName of
                // the added row.
                Assert.Equal(added.Sysname, grid.CurrentCell.Value);
                Assert.Equal("SysName", grid.CurrentCell.OwningColumn.Name);
            }
            using (var host = new HostSession())
            {
                // Deleting SRVR-08 while the project opens drives the command's not-found message.
                host.OpenProject("DELETE FROM Systems WHERE SysName = 'SRVR-08';");
                host.Run("testpda");
                Assert.Contains("couldn't find SRVR-08", host.Shown);
            }
        }
    }
}
