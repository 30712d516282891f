/*
 * Exercises the Favorites and Search demo dock panels through their controls, as a user would.
 * ShowPanel checks that a panel is a tab beside ProjectExplorer and that its command selects it.
 * Search types into a panel and clicks its button. Found reads one category of the result tree.
 * Private dialog fields are filled through reflection from OnDialog, and Answers queues replies to
 * message boxes, so the tests can steer the write, overwrite and rename paths of adding a
 * favorite.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
using Xunit;

namespace AldaVio.Tests
{
    public class PanelTests
    {
        /// <summary>
        /// Reads an instance field by name, public or not. GetField gives null for an unknown name,
        /// so a misspelt name fails with a NullReferenceException rather than an assert.
        /// </summary>
        static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);

        /// <summary>The panel is a tab beside ProjectExplorer, with an image, and the command shows it.</summary>
        internal static DockPanel ShowPanel(HostSession host, string name, string command)
        {
            var panel = host.Ws.MainForm.TheDockManager.Panels[name];
            // The cast assumes a docked panel's Parent is a TabControl. Sharing ProjectExplorer's
            // Parent is what makes both panels tabs of one area.
            var area = (TabControl)panel.Parent;
            Assert.Same(area, host.Ws.MainForm.TheDockManager.Panels["ProjectExplorer"].Parent);
            Assert.True(panel.ImageIndex >= 0);
            host.Run(command);
            Assert.Same(panel, area.SelectedTab);
            return panel;
        }

        [Fact]
        public void FavoritesAreWrittenListedAndInserted()
        {
            using (var desktop = new HostSession("AM_DESKTOP"))
            {
                // Under AM_DESKTOP neither demo panel may exist, whereas the ProjectsOnly session
                // below must have them.
                Assert.Null(desktop.Ws.MainForm.TheDockManager.Panels["FavoritesDemo"]);
                Assert.Null(desktop.Ws.MainForm.TheDockManager.Panels["SearchDemo"]);
            }
            using (var host = new HostSession("ProjectsOnly"))
            {
                var panel = ShowPanel(host, "FavoritesDemo", "favs");
                Assert.Equal("Favorites Demo", panel.Text);
                var favorites = panel.Controls[0];
                Assert.False(favorites.Enabled);
                var project = host.OpenProject();
                var drawing = host.Ws.OpenDrawing("Riser.dwg");
                // DoEvents lets queued window messages run, so that the enabled state of the
                // favorites control can follow the new active drawing before it is read.
                Application.DoEvents();
                Assert.True(favorites.Enabled);

                var menu = drawing.PopupMenu.ItemLinks;
                drawing.QueryContextMenu(host.Ws, default);
                drawing.QueryContextMenu(host.Ws, default);
                // The menu is queried twice with nothing selected. Exactly one Add item must
                // exist, and it must be disabled.
                Assert.False(menu.Single(l => l.Item.Caption == "Add to Favorites - Demo").Item.Enabled);

                var global = Path.Combine(project, "global-favs");
                var user = Path.Combine(project, "user-favs");
                // Fills the global and user folder boxes of the add dialog. The project folder is
                // left at its default, which is project\Favorites.
                host.OnDialog = f => { Field<Control>(f, "beGlobal").Text = global; Field<Control>(f, "beUser").Text = user; };
                drawing.Select("1", "5");
                drawing.QueryContextMenu(host.Ws, default);
                menu.Single().Item.PerformClick();
                // Each of the two selected blocks must be written to all three folders, and each
                // write must be reported in History.
                foreach (var (folder, kind) in new[] { (global, "Global"), (user, "User"), (Path.Combine(project, "Favorites"), "Project") })
                    foreach (var block in new[] { "POINTER", "ANSI-B-TITLE" })
                        Assert.Contains("Added " + Path.Combine(folder, block + ".dwg") + " to " + kind + " Favorites - Demo", host.History);
                var tree = favorites.Controls.OfType<TreeView>().Single();
                // The third root node lists the written files in name order.
                Assert.Equal(new[] { "ANSI-B-TITLE.dwg", "POINTER.dwg" }, tree.Nodes[2].Nodes.Cast<TreeNode>().Select(n => n.Text));

                var pointer = tree.Nodes[2].Nodes.Cast<TreeNode>().Single(n => n.Text == "POINTER.dwg");
                // Double-clicking a favorite inserts its block into the active drawing at 0,0.
                HostSession.DoubleClick(tree, pointer);
                var inserted = (VectorDraw.Professional.vdFigures.vdInsert)host.Ws.ActiveDrawing.ActiveLayOut.Entities.Last();
                Assert.Equal("POINTER", inserted.Block.Name);
                Assert.Equal("0,0", inserted.InsertionPoint.ToString());

                host.Run("dxe1");
                // Activating a non-drawing MDI child disables the favorites control. Closing that
                // child and pumping messages enables it again.
                Assert.False(favorites.Enabled);
                host.Ws.MainForm.MdiChildren.Single(f => f.Text == "A Test DXforms MDI Child Form").Close();
                Application.DoEvents();
                Assert.True(favorites.Enabled);
            }
        }

        [Fact]
        public void ExistingFavoriteAsksToOverwriteOrRename()
        {
            using (var host = new HostSession())
            {
                var folder = host.OpenProject();
                var drawing = host.Ws.OpenDrawing("Riser.dwg");
                var existing = Path.Combine(folder, "POINTER.dwg");
                var renamed = Path.Combine(folder, "renamed.dwg");
                host.OnDialog = f =>
                {
                    // The rename dialog is told apart by its title. Any other dialog is the add
                    // dialog, set here to write to the global folder only.
                    if (f.Text == "Select New File Name") Field<Control>(f, "edit").Text = renamed;
                    else { Field<Control>(f, "beGlobal").Text = folder; Field<CheckBox>(f, "ceUser").Checked = Field<CheckBox>(f, "ceProject").Checked = false; }
                };
                // An empty file makes the favorite already exist, and its contents later show
                // whether it was overwritten.
                File.WriteAllText(existing, "");
                drawing.Select("1");
                drawing.QueryContextMenu(host.Ws, default);
                Action add = () => drawing.PopupMenu.ItemLinks.Single().Item.PerformClick();

                // Answers are taken in order: OK for the add dialog, then the reply to the
                // overwrite question. Cancel must leave the file empty.
                host.Answers.Enqueue(DialogResult.OK);
                host.Answers.Enqueue(DialogResult.Cancel);
                add();
                Assert.Equal("", File.ReadAllText(existing));
                Assert.Equal("Overwrite?", host.Shown.Last().Split('\n').Last());

                host.Answers.Enqueue(DialogResult.OK);
                // No leads to the rename dialog, so the favorite is written under the new name and
                // the existing file stays empty.
                host.Answers.Enqueue(DialogResult.No);
                add();
                Assert.Contains("Added " + renamed + " to Global Favorites - Demo", host.History);
                Assert.Equal("", File.ReadAllText(existing));

                host.Answers.Enqueue(DialogResult.OK);
                host.Answers.Enqueue(DialogResult.Yes);
                add();
                // Yes replaces the empty file with a written drawing, whose text begins with the
                // Model layout line.
                Assert.StartsWith("LAYOUT\tModel", File.ReadAllText(existing));
            }
        }

        /// <summary>
        /// Assumes the panel's first control holds exactly one TextBox, one Button and one
        /// TreeView. The returned tree holds the results of this click.
        /// </summary>
        static TreeView Search(DockPanel panel, string text)
        {
            var search = panel.Controls[0];
            search.Controls.OfType<TextBox>().Single().Text = text;
            search.Controls.OfType<Button>().Single().PerformClick();
            return search.Controls.OfType<TreeView>().Single();
        }

        /// <summary>
        /// Looks up a category node by key. A missing category gives an empty array rather than
        /// null, so Assert.Empty can be used on it.
        /// </summary>
        static string[] Found(TreeView tree, string category) =>
            tree.Nodes[category]?.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray() ?? new string[0];

        [Fact]
        public void SearchListsResultsByCategoryAndGoesToThem()
        {
            using (var host = new HostSession())
            {
                var panel = ShowPanel(host, "SearchDemo", "srch");
                Assert.Equal("Search - Demo", panel.Text);
                var tree = Search(panel, "Image");
                foreach (var category in new[] { "Project Cables", "Project Systems", "Project Drawings", "Unassigned Cables", "Unassigned Systems", "Cables By System", "Cables By Drawing", "Systems By Drawing" })
                    Assert.Equal(new[] { "{No Project Loaded}" }, Found(tree, category));
                Assert.Equal(new[] { "Northwind Video Image Scaler 4K", "Northwind Video Image Switcher" }, Found(tree, "Global Equipment"));
                // Matching ignores case: north finds Northwind Video.
                Assert.Equal(new[] { "Northwind Video" }, Found(Search(panel, "north"), "Global Manufacturers"));

                host.OpenProject();
                tree = Search(panel, "01");
                Assert.Equal(new[] { "C-101" }, Found(tree, "Project Cables"));
                Assert.Equal(new[] { "AMP-01", "SW-01" }, Found(tree, "Project Systems"));
                Assert.Equal(new[] { "S:SRVR-08>ETH1 To D:SW-01>P1 (Riser.dwg)", "S:SW-01>P2 To D:AMP-01>NET (Rack.dwg)" }, Found(tree, "Cables By Drawing"));
                Assert.Equal(new[] { "SysName: SW-01 (Rack.dwg)", "SysName: SW-01 (Riser.dwg)" }, Found(tree, "Systems By Drawing"));
                Assert.Equal(new[] { "SysName: AMP-01 Cable: C-102", "SysName: AMP-01 Cable: C-103", "SysName: SRVR-08 Cable: C-101", "SysName: SW-01 Cable: C-101", "SysName: SW-01 Cable: C-102" }, Found(tree, "Cables By System"));
                Assert.Equal(new[] { "AMP-01" }, Found(tree, "Unassigned Systems"));
                Assert.Empty(Found(tree, "Unassigned Cables"));
                // C-103 is listed as unassigned only when the search text matches it; the 01
                // search leaves Unassigned Cables empty.
                Assert.Equal(new[] { "C-103" }, Found(Search(panel, "C-10"), "Unassigned Cables"));
                Assert.Equal(new[] { "Rack.dwg (Rack.dwg)" }, Found(Search(panel, "rack"), "Project Drawings"));

                tree = Search(panel, "01");
                // Double-clicking the second cable entry opens Rack.dwg and grip-selects that
                // cable's figure, handle 2.
                HostSession.DoubleClick(tree, tree.Nodes["Cables By Drawing"].Nodes[1]);
                Assert.Equal("Rack.dwg", host.Ws.ActiveDrawing.ToString());
                Assert.Equal("2", host.Ws.ActiveDrawing.GetGripSelection().Single().Handle);
                // Double-clicking a system opens the Systems grid with its current cell on that
                // system.
                HostSession.DoubleClick(tree, tree.Nodes["Project Systems"].Nodes[1]);
                var grid = host.Ws.MainForm.MdiChildren.Single(f => f.Text == "Database - Systems").Controls.OfType<DataGridView>().Single();
                Assert.Equal("SW-01", grid.CurrentCell.Value);

                host.Run("open Riser.dwg");
                host.Ws.ActiveDrawingForm.Select("1", "2");
                // Linking handles 1 and 2 in Riser.dwg adds cable C-1, which no drawing entry
                // holds yet. The testpda run adds a MyName- system.
                host.Run("link");
                host.Run("testpda");
                tree = Search(panel, "-");
                Assert.Equal("C-1", Found(tree, "Project Cables").First());
                Assert.Equal(new[] { "C-1", "C-103" }, Found(tree, "Unassigned Cables"));
                Assert.Contains(Found(tree, "Project Systems"), s => s.StartsWith("MyName-"));
            }
        }
    }
}
