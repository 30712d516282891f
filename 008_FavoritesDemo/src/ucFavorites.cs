/*
 * Lists the .dwg files of the three favorites folders in a tree and copies a double-clicked one
 * into the active drawing. WorkSpace must be set before InitializeControl or UpdateTree runs,
 * since both read it. UpdateTree rebuilds the whole tree from disk, so it has to be called again
 * after files change. Only file nodes carry their full path in Tag, which the double-click handler
 * tests, so double-clicking a folder heading does nothing.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;

namespace FavoritesDemo
{
    /// <summary>
    /// The favorites tree: the drawing files of the Global, User and Project favorites folders.
    /// Double-clicking one inserts it into the active drawing as a block at 0,0.
    /// </summary>
    public class ucFavorites : UserControl
    {
        readonly TreeView tree = new TreeView { Dock = DockStyle.Fill };

        public AldaVio.Workspace WorkSpace { get; set; }

        public ucFavorites()
        {
            Controls.Add(tree);
            tree.NodeMouseDoubleClick += (s, e) => { if (e.Node.Tag is string path) InsertFavorite(path); };
        }

        /// <summary>The Global, User and Project favorites folders; the project's is null without a project.</summary>
        internal static string[] Folders(AldaVio.Workspace ws) => new[]
        {
            AldaVio.HelperClasses.Paths.GetSupportPath("%FAVORITES%"),
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "AldaVio", "Favorites"),
            ws.CurrentProjectLocation == null ? null : Path.Combine(ws.CurrentProjectLocation, "Favorites")
        };

        public void InitializeControl()
        {
            Enabled = WorkSpace.ActiveDrawing != null;
            UpdateTree();
        }

        public void UpdateTree()
        {
            tree.BeginUpdate();
            tree.Nodes.Clear();
            var folders = Folders(WorkSpace);
            var names = new[] { "Global", "User", "Project" };
            for (int i = 0; i < names.Length; i++)
            {
                var node = tree.Nodes.Add(names[i]);
                // A missing folder, or no project, still leaves its heading node, just with no
                // children.
                if (folders[i] == null || !Directory.Exists(folders[i])) continue;
                foreach (var file in Directory.GetFiles(folders[i], "*.dwg").OrderBy(f => f))
                    node.Nodes.Add(new TreeNode(Path.GetFileName(file)) { Tag = file });
            }
            tree.ExpandAll();
            tree.EndUpdate();
        }

        void InsertFavorite(string path)
        {
            vdDocument drawing = WorkSpace.ActiveDrawing;
            if (drawing == null) return;
            var favorite = vdDocument.Open(path);
            foreach (var block in favorite.Blocks.Values)
                if (!drawing.Blocks.ContainsKey(block.Name)) drawing.Blocks[block.Name] = block;
            var inserted = drawing.GetBlock(Path.GetFileNameWithoutExtension(path));
            // The block named after the file, e.g. Pump for Pump.dwg, is filled from the
            // favorite's layout only while it is empty, so inserting the same favorite twice
            // reuses the filled block.
            if (inserted.Entities.Count == 0)
                foreach (var figure in favorite.ActiveLayOut.Entities) inserted.Entities.AddItem(figure.Clone(drawing));
            drawing.ActiveLayOut.Entities.AddItem(new vdInsert { Block = inserted, InsertionPoint = new VectorDraw.Geometry.gPoint(0, 0) });
            drawing.Redraw(true);
        }
    }
}
