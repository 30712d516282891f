/*
 * Tests that two status-bar check items in a hosted session switch behaviour. The rules toggle
 * decides whether ApplySysNameRule keeps a user-given system name and sets User4, or assigns a
 * generated name instead. The pointer-events toggle decides whether linking two pointer inserts
 * logs a "new cable" line and writes the JF attribute. Each test runs inside its own HostSession
 * using block.
 */
using System.Linq;
using AldaVio.ProjectFile.DAL;
using DevExpress.XtraBars;
using VectorDraw.Professional.vdFigures;
using Xunit;

namespace AldaVio.Tests
{
    public class ToggleTests
    {
        /// <summary>
        /// Looks the item up with Single, so a missing or repeated caption throws and fails the
        /// test instead of yielding null.
        /// </summary>
        static BarCheckItem Toggle(HostSession host, string caption) =>
            (BarCheckItem)host.Ws.MainForm.ribbonStatusBar1.ItemLinks.Single(l => l.Item.Caption == caption).Item;

        [Fact]
        public void RulesToggleTakesOverSystemNaming()
        {
            using (var host = new HostSession())
            {
                var links = host.Ws.MainForm.ribbonStatusBar1.ItemLinks.Select(l => l.Item.Caption).ToList();
                // Only the order of the first two items is checked; the toggles are found by
                // caption.
                Assert.Equal(new[] { "Ready", "Mode: Pro" }, links.Take(2));
                var toggle = Toggle(host, "Rules Enabled");
                Assert.True(toggle.Checked);
                var system = new Systems { Sysname = "Mine" };
                host.Ws.ApplySysNameRule(system);
                Assert.Equal("Something", system.User4);
                Assert.Equal("Mine", system.Sysname);
                // Clicking clears Checked, after which the same input gets the generated name
                // SYS-1 and no User4.
                toggle.PerformClick();
                system = new Systems { Sysname = "Mine" };
                host.Ws.ApplySysNameRule(system);
                Assert.Null(system.User4);
                Assert.Equal("SYS-1", system.Sysname);
                toggle.PerformClick();
                host.Ws.MainForm.Close();
                // Closing the form drops the toggle from the status bar even though it was
                // switched back on, and naming still yields SYS-1 afterwards.
                Assert.DoesNotContain(host.Ws.MainForm.ribbonStatusBar1.ItemLinks, l => l.Item.Caption == "Rules Enabled");
                system = new Systems { Sysname = "Mine" };
                host.Ws.ApplySysNameRule(system);
                Assert.Equal("SYS-1", system.Sysname);
            }
        }

        [Fact]
        public void PointerEventsLogTheLinkAndFillJF()
        {
            using (var host = new HostSession())
            {
                host.OpenProject();
                host.Run("open Riser.dwg");
                host.Run("link");
                Assert.Equal("Select the two pointers to link", host.Shown.Last());
                var pointers = host.Ws.ActiveDrawing.ActiveLayOut.Entities.OfType<vdInsert>().ToDictionary(i => i.Handle);
                host.Ws.ActiveDrawingForm.Select("1", "2");
                // The expected line uses string concatenation of the inserts, so it relies on
                // their ToString text.
                var logged = "new cable - " + pointers["1"] + " - Riser.dwg - " + pointers["2"] + " - Riser.dwg";
                host.Run("link");
                Assert.Contains(logged, host.History);
                Assert.Equal("SRVR-08/Rack 1", pointers["1"].Attributes.FindTagName("JF").ValueString);
                var cables = new CablesCollection(host.Ws.CurrentProjectConnection);
                cables.LoadAll();
                Assert.Equal("C-1", cables.Last().CableNumber);

                host.Ws.ActiveDrawingForm.Select("2", "3");
                host.Run("link");
                // Linking 2 to 3 removes JF from pointer 2 and gives pointer 3 an empty JF.
                Assert.Null(pointers["2"].Attributes.FindTagName("JF"));
                Assert.Equal("", pointers["3"].Attributes.FindTagName("JF").ValueString);

                Toggle(host, "Pointer Events Enabled").PerformClick();
                host.Ws.ActiveDrawingForm.Select("3", "1");
                // Counting first lets Skip isolate only the lines this link adds.
                int lines = host.History.Count;
                host.Run("link");
                Assert.Equal("", pointers["3"].Attributes.FindTagName("JF").ValueString);
                // With pointer events off, no "new cable" line is logged, yet numbering still
                // advances to C-3.
                Assert.Equal(new[] { "Command: link", "Linked with cable C-3" }, host.History.Skip(lines));
            }
        }
    }
}
