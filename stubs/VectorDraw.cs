// Stand-in for the VectorDraw CAD library, which no registry serves: a document of layouts,
// blocks and figures kept in a plain text drawing file of this stand-in's own, with no
// rendering. Not VectorDraw's code.
//
// The file: one figure a line, fields separated by tabs.
//   BLOCK  name                                  following figures belong to this block
//   LAYOUT name  MODEL|SHEET                     following figures belong to this layout
//   TEXT   handle x y height r,g,b text
//   INSERT handle block x y Tag=Value ...
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdPrimaries;

namespace VectorDraw.Geometry
{
    public class gPoint
    {
        public gPoint(double x, double y, double z = 0) { this.x = x; this.y = y; this.z = z; }
        public double x, y, z;
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1}", x, y);
    }
}

namespace VectorDraw.Professional.vdCollections
{
    public class vdEntities : IEnumerable<vdFigure>
    {
        internal readonly List<vdFigure> Items = new List<vdFigure>();
        internal vdObjects.vdDocument Document;

        public int Count => Items.Count;

        public void AddItem(vdFigure figure)
        {
            if (string.IsNullOrEmpty(figure.Handle) && Document != null) figure.Handle = Document.NewHandle();
            Items.Add(figure);
        }

        public IEnumerator<vdFigure> GetEnumerator() => Items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class vdSelection : IEnumerable<vdFigure>
    {
        public enum AddItemCheck { Nochecking, RemoveInVisibleEntities }

        readonly List<vdFigure> items = new List<vdFigure>();
        public vdSelection(string name) { }
        public int Count => items.Count;
        /// <summary>
        /// Both checks are ignored here, so every call appends and a figure added twice is listed
        /// twice. VectorDraw's selection skips a figure that is already present when
        /// checkDuplicates is true.
        /// </summary>
        public void AddItem(vdFigure figure, bool checkDuplicates, AddItemCheck check) => items.Add(figure);
        public IEnumerator<vdFigure> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class vdLayouts : List<vdLayout> { }
}

namespace VectorDraw.Professional.vdPrimaries
{
    public abstract class vdFigure
    {
        public string Handle { get; set; }
        public gPoint InsertionPoint { get; set; } = new gPoint(0, 0);
        public vdObjects.vdColor PenColor { get; set; }
        protected vdObjects.vdDocument Document;

        public void SetUnRegisterDocument(vdObjects.vdDocument document) { Document = document; }
        public void setDocumentDefaults() { PenColor = new vdObjects.vdColor(Color.White); }
        /// <summary>
        /// Update and Invalidate do nothing in this stub. VectorDraw recalculates the figure's
        /// geometry and marks its area for repainting.
        /// </summary>
        public void Update() { }
        public void Invalidate() { }

        /// <summary>A copy for the given document, with no handle yet.</summary>
        public virtual vdFigure Clone(vdObjects.vdDocument document)
        {
            var copy = (vdFigure)MemberwiseClone();
            copy.Handle = null;
            copy.Document = document;
            return copy;
        }

        internal abstract string ToLine();
    }

    public class vdBlock
    {
        public string Name { get; set; }
        public vdEntities Entities { get; } = new vdEntities();
    }

    public class vdLayout
    {
        public string Name { get; set; }
        public bool IsModel { get; set; }
        public vdEntities Entities { get; } = new vdEntities();
    }
}

namespace VectorDraw.Professional.vdFigures
{
    public class vdText : vdFigure
    {
        public string TextString { get; set; }
        public double Height { get; set; } = 1;

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "Text \"{0}\" at {1} height {2} colour {3}", TextString, InsertionPoint, Height, PenColor);

        internal override string ToLine() =>
            string.Format(CultureInfo.InvariantCulture, "TEXT\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}", Handle, InsertionPoint.x, InsertionPoint.y, Height, PenColor, TextString);
    }

    public class vdAttrib
    {
        public string TagString { get; set; }
        public string ValueString { get; set; }
    }

    public class vdAttribs : List<vdAttrib>
    {
        public vdAttrib FindTagName(string tag) => this.FirstOrDefault(a => string.Equals(a.TagString, tag, StringComparison.OrdinalIgnoreCase));
    }

    public class vdInsert : vdFigure
    {
        public vdBlock Block { get; set; }
        public vdAttribs Attributes { get; private set; } = new vdAttribs();

        public override vdFigure Clone(vdObjects.vdDocument document)
        {
            var copy = (vdInsert)base.Clone(document);
            copy.Attributes = new vdAttribs();
            copy.Attributes.AddRange(Attributes.Select(a => new vdAttrib { TagString = a.TagString, ValueString = a.ValueString }));
            return copy;
        }

        string AttributeText => string.Join("\t", Attributes.Select(a => a.TagString + "=" + a.ValueString));

        public override string ToString() => string.Format("Insert {0} at {1} [{2}]", Block.Name, InsertionPoint, AttributeText.Replace("\t", ", "));

        internal override string ToLine() =>
            string.Format(CultureInfo.InvariantCulture, "INSERT\t{0}\t{1}\t{2}\t{3}\t{4}", Handle, Block.Name, InsertionPoint.x, InsertionPoint.y, AttributeText).TrimEnd('\t');
    }
}

namespace VectorDraw.Professional.vdObjects
{
    public class vdPalette { }

    public class vdColor
    {
        public vdColor() { }
        public vdColor(Color color) { SystemColor = color; }
        public Color SystemColor { get; set; } = Color.White;
        public vdPalette Palette { get; set; }
        /// <summary>
        /// Does nothing in this stub, so a colour keeps no link to any document.
        /// </summary>
        public void SetUnRegisterDocument(vdDocument document) { }
        public void FromRGB(int r, int g, int b) { SystemColor = Color.FromArgb(r, g, b); }
        public override string ToString() => string.Format("{0},{1},{2}", SystemColor.R, SystemColor.G, SystemColor.B);
    }

    public class vdCommandAction
    {
        readonly vdDocument document;
        internal vdCommandAction(vdDocument document) { this.document = document; }

        /// <summary>Writes the selected figures, moved so that basePoint becomes 0,0, as a drawing file.</summary>
        public void CmdWriteBlock(vdSelection selection, gPoint basePoint, string path)
        {
            var written = new vdDocument();
            foreach (var figure in selection)
            {
                var copy = figure.Clone(written);
                copy.InsertionPoint = new gPoint(copy.InsertionPoint.x - basePoint.x, copy.InsertionPoint.y - basePoint.y);
                written.ActiveLayOut.Entities.AddItem(copy);
            }
            written.SaveAs(path);
        }
    }

    public class vdDocument
    {
        int lastHandle;

        public vdDocument()
        {
            CommandAction = new vdCommandAction(this);
            ActiveLayOut = AddLayout("Model", true);
        }

        public string FileName { get; private set; }
        public vdLayouts LayOuts { get; } = new vdLayouts();
        public vdLayout ActiveLayOut { get; set; }
        public vdPalette Palette { get; } = new vdPalette();
        public Dictionary<string, vdBlock> Blocks { get; } = new Dictionary<string, vdBlock>(StringComparer.OrdinalIgnoreCase);
        public vdCommandAction CommandAction { get; }

        /// <summary>The control that shows this document; its form is the drawing window.</summary>
        public Control ActionControl { get; set; }

        /// <summary>Set by the drawing window: its grip selection.</summary>
        public Func<vdSelection> GripSelection = () => new vdSelection("Grips");
        public event EventHandler Redrawn;

        public vdSelection GetGripSelection() => GripSelection();
        /// <summary>
        /// Ignores its flag and paints nothing in this stub: it only raises Redrawn. VectorDraw
        /// repaints the document's views.
        /// </summary>
        public void Redraw(bool all) => Redrawn?.Invoke(this, EventArgs.Empty);
        public override string ToString() => Path.GetFileName(FileName);

        internal string NewHandle() => (++lastHandle).ToString("X");

        vdLayout AddLayout(string name, bool model)
        {
            var layout = new vdLayout { Name = name, IsModel = model };
            layout.Entities.Document = this;
            LayOuts.Add(layout);
            return layout;
        }

        public static vdDocument Open(string path)
        {
            var doc = new vdDocument { FileName = Path.GetFullPath(path) };
            vdEntities target = doc.ActiveLayOut.Entities;
            foreach (var line in File.ReadAllLines(path).Where(l => l.Length > 0 && !l.StartsWith("#")))
            {
                var f = line.Split('\t');
                switch (f[0])
                {
                    case "BLOCK":
                        target = doc.GetBlock(f[1]).Entities;
                        break;
                    case "LAYOUT":
                        var layout = doc.LayOuts.FirstOrDefault(l => l.Name == f[1]) ?? doc.AddLayout(f[1], f[2] == "MODEL");
                        target = layout.Entities;
                        break;
                    case "TEXT":
                        var rgb = f[5].Split(',').Select(int.Parse).ToArray();
                        target.AddItem(new vdText
                        {
                            Handle = f[1], InsertionPoint = new gPoint(Num(f[2]), Num(f[3])), Height = Num(f[4]),
                            PenColor = new vdColor(Color.FromArgb(rgb[0], rgb[1], rgb[2])), TextString = f[6]
                        });
                        break;
                    case "INSERT":
                        var insert = new vdInsert { Handle = f[1], Block = doc.GetBlock(f[2]), InsertionPoint = new gPoint(Num(f[3]), Num(f[4])) };
                        foreach (var pair in f.Skip(5))
                        {
                            var eq = pair.IndexOf('=');
                            insert.Attributes.Add(new vdAttrib { TagString = pair.Substring(0, eq), ValueString = pair.Substring(eq + 1) });
                        }
                        target.AddItem(insert);
                        break;
                }
                if ((f[0] == "TEXT" || f[0] == "INSERT") && f[1].Length > 0)
                    doc.lastHandle = Math.Max(doc.lastHandle, int.Parse(f[1], NumberStyles.HexNumber));
            }
            return doc;
        }

        static double Num(string s) => double.Parse(s, CultureInfo.InvariantCulture);

        /// <summary>The block of that name, made empty when the document has none.</summary>
        public vdBlock GetBlock(string name)
        {
            if (!Blocks.TryGetValue(name, out var block)) Blocks[name] = block = new vdBlock { Name = name };
            return block;
        }

        public void SaveAs(string path)
        {
            var lines = new List<string>();
            var used = LayOuts.SelectMany(l => l.Entities).OfType<vdInsert>().Select(i => i.Block).ToList();
            for (int i = 0; i < used.Count; i++)
                used.AddRange(used[i].Entities.OfType<vdInsert>().Select(n => n.Block).Where(b => !used.Contains(b)));
            foreach (var block in used.Distinct().Reverse())
            {
                lines.Add("BLOCK\t" + block.Name);
                lines.AddRange(block.Entities.Select(e => e.ToLine()));
            }
            foreach (var layout in LayOuts)
            {
                lines.Add("LAYOUT\t" + layout.Name + "\t" + (layout.IsModel ? "MODEL" : "SHEET"));
                lines.AddRange(layout.Entities.Select(e => e.ToLine()));
            }
            File.WriteAllLines(path, lines);
            FileName = Path.GetFullPath(path);
        }
    }
}
