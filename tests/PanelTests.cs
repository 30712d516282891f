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
        static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);

        /// <summary>The panel's place: it is tabbed right after ProjectExplorer, and the command shows it.</summary>
        internal static DockPanel ShowPanel(HostSession host, string name, string command)
        {
            var panel = host.Ws.MainForm.TheDockManager.Panels[name];
            var area = (TabControl)panel.Parent;
            Assert.Equal(area.TabPages.IndexOf(host.Ws.MainForm.TheDockManager.Panels["ProjectExplorer"]) + 1, area.TabPages.IndexOf(panel));
            Assert.True(panel.ImageIndex >= 0);
            host.Run(command);
            Assert.Same(panel, area.SelectedTab);
            return panel;
        }

        [Fact]
        public void FavoritesAreWrittenListedAndInserted()
        {
            using (var desktop = new HostSession("AM_DESKTOP"))
                Assert.Null(desktop.Ws.MainForm.TheDockManager.Panels["FavoritesDemo"]);
            using (var host = new HostSession("ProjectsOnly"))
            {
                var panel = ShowPanel(host, "FavoritesDemo", "favs");
                Assert.Equal("Favorites Demo", panel.Text);
                var favorites = panel.Controls[0];
                Assert.False(favorites.Enabled);
                var project = host.OpenProject();
                var drawing = host.Ws.OpenDrawing("Riser.dwg");
                Application.DoEvents();
                Assert.True(favorites.Enabled);

                var menu = drawing.PopupMenu.ItemLinks;
                drawing.QueryContextMenu(host.Ws, default);
                drawing.QueryContextMenu(host.Ws, default);
                Assert.False(menu.Single(l => l.Item.Caption == "Add to Favorites - Demo").Item.Enabled);

                var global = Path.Combine(project, "global-favs");
                var user = Path.Combine(project, "user-favs");
                host.OnDialog = f => { Field<Control>(f, "beGlobal").Text = global; Field<Control>(f, "beUser").Text = user; };
                drawing.Select("1", "5");
                drawing.QueryContextMenu(host.Ws, default);
                menu.Single().Item.PerformClick();
                foreach (var (folder, kind) in new[] { (global, "Global"), (user, "User"), (Path.Combine(project, "Favorites"), "Project") })
                    foreach (var block in new[] { "POINTER", "ANSI-B-TITLE" })
                        Assert.Contains("Added " + Path.Combine(folder, block + ".dwg") + " to " + kind + " Favorites - Demo", host.History);
                var tree = favorites.Controls.OfType<TreeView>().Single();
                Assert.Equal(new[] { "ANSI-B-TITLE.dwg", "POINTER.dwg" }, tree.Nodes[2].Nodes.Cast<TreeNode>().Select(n => n.Text));

                var pointer = tree.Nodes[2].Nodes.Cast<TreeNode>().Single(n => n.Text == "POINTER.dwg");
                typeof(TreeView).GetMethod("OnNodeMouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(tree, new object[] { new TreeNodeMouseClickEventArgs(pointer, MouseButtons.Left, 2, 0, 0) });
                var inserted = (VectorDraw.Professional.vdFigures.vdInsert)host.Ws.ActiveDrawing.ActiveLayOut.Entities.Last();
                Assert.Equal("POINTER", inserted.Block.Name);
                Assert.Equal("0,0", inserted.InsertionPoint.ToString());

                host.Run("dxe1");
                Assert.False(favorites.Enabled);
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
                    if (f.Text == "Select New File Name") Field<Control>(f, "edit").Text = renamed;
                    else { Field<Control>(f, "beGlobal").Text = folder; Field<CheckBox>(f, "ceUser").Checked = Field<CheckBox>(f, "ceProject").Checked = false; }
                };
                File.WriteAllText(existing, "");
                drawing.Select("1");
                drawing.QueryContextMenu(host.Ws, default);
                Action add = () => drawing.PopupMenu.ItemLinks.Single().Item.PerformClick();

                host.Answers.Enqueue(DialogResult.OK);
                host.Answers.Enqueue(DialogResult.Cancel);
                add();
                Assert.Equal("", File.ReadAllText(existing));
                Assert.Equal("Overwrite?", host.Shown.Last().Split('\n').Last());

                host.Answers.Enqueue(DialogResult.OK);
                host.Answers.Enqueue(DialogResult.No);
                add();
                Assert.Contains("Added " + renamed + " to Global Favorites - Demo", host.History);
                Assert.Equal("", File.ReadAllText(existing));

                host.Answers.Enqueue(DialogResult.OK);
                host.Answers.Enqueue(DialogResult.Yes);
                add();
                Assert.StartsWith("LAYOUT\tModel", File.ReadAllText(existing));
            }
        }
    }
}
