// Stand-in for the AldaVio host program, which no registry serves: the workspace, main window,
// command line, drawing window and events that the plug-ins use. Not the real host.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AldaVio.Delegates;
using AldaVio.DrawingForm;
using AldaVio.Interfaces;
using AldaVio.ProjectFile.DAL;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraTabbedMdi;
using EntitySpaces.Core;
using Mono.Data.Sqlite;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdObjects;

namespace AldaVio.Interfaces
{
    public interface IPluginCore
    {
        bool HasPermissionToRun(IWorkspace ws, Identity id);
        void Load(IWorkspace ws);
        void Unload(IWorkspace ws);
    }

    public interface IWorkspace
    {
        Commands Commands { get; }
        MainForm MainForm { get; }
        AppModes AppMode { get; }
    }
}

namespace AldaVio.Translation
{
    /// <summary>Translation: no tables, so every text stays as it is.</summary>
    public static class xlate
    {
        public static string TR(this string text) => text;
    }
}

namespace AldaVio
{
    public enum AppModes { Pro, ProState, ProjectsOnly, AM_DESKTOP }

    /// <summary>The user the host runs for.</summary>
    public class Identity { }

    public class CommandInfo
    {
        public string Assembly { get; set; }
        public string NameSpaceAndClass { get; set; }
        public string MethodName { get; set; }
        public string CommandLongName { get; set; }
        public string CommandAlt { get; set; }
        public string ShortCut { get; set; }
    }

    public class Commands
    {
        public List<CommandInfo> CommandInfos { get; } = new List<CommandInfo>();

        public void RegisterCommand(CommandInfo ci) => CommandInfos.Add(ci);
        public void UnRegisterCommand(CommandInfo ci) => CommandInfos.Remove(ci);

        public static bool IsActiveDrawing(Workspace ws, bool showMessage) =>
            Check(ws.ActiveDrawing != null, showMessage, "This function requires an active drawing");

        public static bool IsActiveProject(Workspace ws, bool showMessage) =>
            Check(ws.CurrentProjectLocation != null, showMessage, "This function requires an active project");

        static bool Check(bool ok, bool showMessage, string why)
        {
            if (!ok && showMessage) MessageBox.Show(why);
            return ok;
        }

        /// <summary>Runs the command whose short cut, alternative or long name is name (ignoring case).</summary>
        internal bool Run(Workspace ws, string name)
        {
            bool Is(string s) => string.Equals(s, name, StringComparison.OrdinalIgnoreCase);
            var ci = CommandInfos.FirstOrDefault(c => Is(c.ShortCut) || Is(c.CommandAlt) || Is(c.CommandLongName));
            if (ci == null) return false;
            var assembly = AppDomain.CurrentDomain.GetAssemblies().First(a => !a.IsDynamic &&
                string.Equals(Path.GetFileName(a.Location), ci.Assembly, StringComparison.OrdinalIgnoreCase));
            var method = assembly.GetType(ci.NameSpaceAndClass, true).GetMethod(ci.MethodName, BindingFlags.Public | BindingFlags.Static);
            try { method.Invoke(null, new object[] { ws }); }
            catch (TargetInvocationException e) { throw e.InnerException; }
            return true;
        }
    }

    public class ApplicationSettings
    {
        public string CompanyName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        public string WebAddress { get; set; }
    }

    public class Settings
    {
        public ApplicationSettings ApplicationSettings { get; } = new ApplicationSettings();
    }

    public class Workspace : IWorkspace
    {
        /// <summary>Reads the mode and company settings of the start; values not given stay empty.</summary>
        public Workspace(NameValueCollection settings)
        {
            AppMode = (AppModes)Enum.Parse(typeof(AppModes), settings["AppMode"] ?? "Pro");
            foreach (var p in typeof(ApplicationSettings).GetProperties())
                p.SetValue(Settings.ApplicationSettings, settings[p.Name]);
            Utilities = new HelperClasses.Utilities(this);
            MainForm = new MainForm(this);
            DataAccess = new DataAccess(this);
            esConnection.Register(GlobalEquipmentConnection.Name, Prepare(settings["GlobalDatabase"] ??
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample", "global.db3")));
        }

        /// <summary>The database file, first made from the SQL script beside it (same name, .sql) when it is missing.</summary>
        static string Prepare(string databaseFile)
        {
            if (!File.Exists(databaseFile))
                using (var connection = new SqliteConnection("Data Source=" + databaseFile))
                {
                    connection.Open();
                    using (var command = new SqliteCommand(File.ReadAllText(Path.ChangeExtension(databaseFile, ".sql")), connection))
                        command.ExecuteNonQuery();
                }
            return databaseFile;
        }

        public esConnection GlobalEquipmentConnection { get; } = new esConnection { Name = "GlobalEquipment" };
        public esConnection CurrentProjectConnection { get; private set; }
        public DataAccess DataAccess { get; }
        public event WCCurrentProjectChangedDelegate CurrentProjectConnectionChanged;

        /// <summary>Opens the project in a folder: its project.db3, made from project.sql when missing, and its drawings.</summary>
        public void OpenProject(string folder)
        {
            folder = Path.GetFullPath(folder);
            esConnection.Register("Project", Prepare(Path.Combine(folder, "project.db3")));
            CurrentProjectConnection = new esConnection { Name = "Project" };
            CurrentProjectLocation = folder;
            DataAccess.EmitNeedsRefresh();
            MainForm.CommandLine.AppendHistory("Opened project " + folder);
            CurrentProjectConnectionChanged?.Invoke(this, new WCCurrentProjectChangedEventArgs());
        }

        public Commands Commands { get; } = new Commands();
        public MainForm MainForm { get; }
        public AppModes AppMode { get; }
        public Settings Settings { get; } = new Settings();
        public HelperClasses.Utilities Utilities { get; }
        public Icon ProgramIcon => SystemIcons.Application;

        public frmDraw ActiveDrawingForm => MainForm.ActiveMdiChild as frmDraw;
        public vdDocument ActiveDrawing => ActiveDrawingForm?.Document;

        public string CurrentProjectLocation { get; private set; }

        /// <summary>Opens a drawing of the project by name, or a drawing file by path, in a drawing window.</summary>
        public frmDraw OpenDrawing(string nameOrPath)
        {
            var path = CurrentProjectLocation != null && File.Exists(Path.Combine(CurrentProjectLocation, nameOrPath))
                ? Path.Combine(CurrentProjectLocation, nameOrPath) : nameOrPath;
            var form = new frmDraw(vdDocument.Open(path), this) { MdiParent = MainForm };
            if (CurrentProjectConnection != null)
            {
                var drawings = new DrawingsCollection(CurrentProjectConnection);
                drawings.Query.Where(drawings.Query.DrawingName == Path.GetFileName(path));
                if (drawings.Query.Load()) form.DrawingsItem = drawings[0];
            }
            form.Show();
            form.Activate();
            return form;
        }

        public event WCGenericEventHandler ActiveDrawingQueryContextPopupMenuItems;
        public event ApplyRuleAssignSysNameBeforeEditeDelegate ApplyRuleAssignSysNameBeforeEdit;
        public event ApplyRuleAssignSysNameAfterEditeDelegate ApplyRuleAssignSysNameAfterEdit;

        /// <summary>The system-name rule: Before, a name unique in the project unless a handler took over, then After.</summary>
        public void ApplySysNameRule(Systems system)
        {
            var e = new ApplySysNameRuleEventArgs { TheSystem = system };
            ApplyRuleAssignSysNameBeforeEdit?.Invoke(this, e);
            if (!e.Handled) system.Sysname = UniqueName("SYS-", DataAccess.SystemsCollection?.Select(s => s.Sysname));
            ApplyRuleAssignSysNameAfterEdit?.Invoke(this, e);
        }

        public event ApplyRuleAssignCableBeforeEditeDelegate ApplyCableNoAssignRuleBeforeEdit;
        public event ApplyRuleAssignCableAfterEditeDelegate ApplyCableNoAssignRuleAfterEdit;
        public event BeforeLinkPointersDelegate ActiveDrawingBeforeLinkPointer;
        public event AfterLinkPointersDelegate ActiveDrawingAfterLinkPointer;

        /// <summary>The built-in layout: makes the active drawing's named layout its active one and redraws its window.</summary>
        public void ShowLayout(string name)
        {
            if (!Commands.IsActiveDrawing(this, true)) return;
            var layout = ActiveDrawing.LayOuts.FirstOrDefault(l => l.Name == name);
            if (layout == null)
            {
                MessageBox.Show("The drawing has no layout " + name);
                return;
            }
            ActiveDrawing.ActiveLayOut = layout;
            ActiveDrawing.Redraw(true);
        }

        /// <summary>
        /// Links the two selected pointers of the active drawing (inserts with a SYSNAME attribute):
        /// Before, a new project cable from the first to the second system numbered by the cable
        /// rule, then After.
        /// </summary>
        public void LinkPointers()
        {
            if (!Commands.IsActiveDrawing(this, true) || !Commands.IsActiveProject(this, true)) return;
            var pointers = ActiveDrawing.GetGripSelection().OfType<VectorDraw.Professional.vdFigures.vdInsert>()
                .Where(i => i.Attributes.FindTagName("SYSNAME") != null).ToList();
            if (pointers.Count != 2)
            {
                MessageBox.Show("Select the two pointers to link");
                return;
            }
            var cables = new CablesCollection(CurrentProjectConnection);
            var cable = cables.AddNew();
            int? SystemOf(VectorDraw.Professional.vdFigures.vdInsert pointer) =>
                DataAccess.SystemsCollection.FirstOrDefault(s => s.Sysname == pointer.Attributes.FindTagName("SYSNAME").ValueString)?.SysNameID;
            cable.SrcSysNameID = SystemOf(pointers[0]);
            cable.DestSysNameID = SystemOf(pointers[1]);
            var e = new LinkPointersEventArgs { TheCable = cable, SrcPointer = pointers[0], SrcDocument = ActiveDrawing, DestPointer = pointers[1], DestDocument = ActiveDrawing };
            ActiveDrawingBeforeLinkPointer?.Invoke(this, e);
            var rule = new ApplyCableRuleEventArgs { TheCable = cable };
            ApplyCableNoAssignRuleBeforeEdit?.Invoke(this, rule);
            if (!rule.Handled)
            {
                var all = new CablesCollection(CurrentProjectConnection);
                all.LoadAll();
                cable.CableNumber = UniqueName("C-", all.Select(c => c.CableNumber));
            }
            ApplyCableNoAssignRuleAfterEdit?.Invoke(this, rule);
            cables.Save();
            ActiveDrawingAfterLinkPointer?.Invoke(this, e);
            MainForm.CommandLine.AppendHistory("Linked with cable " + cable);
            ActiveDrawing.Redraw(true);
        }

        static string UniqueName(string prefix, IEnumerable<string> taken)
        {
            var names = new HashSet<string>(taken ?? new string[0], StringComparer.OrdinalIgnoreCase);
            int n = 1;
            while (names.Contains(prefix + n)) n++;
            return prefix + n;
        }

        internal void RaiseQueryContextPopupMenuItems(PopupMenu menu) =>
            ActiveDrawingQueryContextPopupMenuItems?.Invoke(menu, new WCGenericEventArgs());
    }

    public class DisplayPropertyInfo
    {
        public DisplayPropertyInfo(Enums.PresetModes preset) { }
        public int BodyWidth { get; set; }
        public Enums.CreationModes CreationMode { get; set; }
        public int StockShapeNumber { get; set; }
        public vdColor BodyColor { get; set; }
    }

    public static class ValidateDwg
    {
        /// <summary>Gives the drawing the host's default blocks; this stand-in has none to add.</summary>
        public static void EnsureAldaVioDefaults(vdDocument document, string blocksPath) { }
    }

    /// <summary>Creates the block of a piece of equipment for a system.</summary>
    public class CreateBlock
    {
        readonly Workspace ws;
        public CreateBlock(Workspace ws) { this.ws = ws; }
        public vdDocument VD { get; set; }

        /// <summary>
        /// A block named after the equipment, with a text for each selected input and output and
        /// the system's name, alias and location as attributes, inserted at the point. The system
        /// is named by the rule and, with a project open, added to it.
        /// </summary>
        public VectorDraw.Professional.vdFigures.vdInsert CreateBlockInDrawing(bool insert, VectorDraw.Geometry.gPoint point,
            VectorDraw.Professional.vdPrimaries.vdBlock block, bool applyRules, DisplayPropertyInfo dpi, Systems system, GlobalDataAccess.Equipment equipment)
        {
            block = VD.GetBlock(equipment.EquipmentName);
            var labels = equipment.InputsCollectionByFKEquip.Where(i => i.IsSelected).Select(i => "IN " + i.InputName)
                .Concat(equipment.OutputsCollectionByFkEquipment.Where(o => o.IsSelected).Select(o => "OUT " + o.OutputName)).ToList();
            for (int i = 0; i < labels.Count && block.Entities.Count < labels.Count; i++)
                block.Entities.AddItem(new VectorDraw.Professional.vdFigures.vdText
                    { TextString = labels[i], InsertionPoint = new VectorDraw.Geometry.gPoint(0, -0.3 * i), Height = 0.2, PenColor = dpi.BodyColor });
            system.Manufacturer = equipment.FullName;
            system.EquipmentName = equipment.EquipmentName;
            ws.ApplySysNameRule(system);
            if (ws.CurrentProjectConnection != null)
            {
                ws.DataAccess.SystemsCollection.AttachEntity(system);
                ws.DataAccess.SystemsCollection.Save();
            }
            var figure = new VectorDraw.Professional.vdFigures.vdInsert { Block = block, InsertionPoint = point };
            foreach (var a in new[] { ("SysName", system.Sysname), ("Alias", system.Alias), ("Location", system.Location) })
                figure.Attributes.Add(new VectorDraw.Professional.vdFigures.vdAttrib { TagString = a.Item1, ValueString = a.Item2 });
            VD.ActiveLayOut.Entities.AddItem(figure);
            VD.Redraw(true);
            return figure;
        }
    }

    /// <summary>The open project's systems, loaded again on each refresh.</summary>
    public class DataAccess
    {
        readonly Workspace ws;
        public DataAccess(Workspace ws) { this.ws = ws; }

        public SystemsCollection SystemsCollection { get; private set; }

        public void EmitNeedsRefresh()
        {
            if (ws.CurrentProjectConnection == null) return;
            SystemsCollection = new SystemsCollection(ws.CurrentProjectConnection);
            SystemsCollection.LoadAll();
        }
    }

    /// <summary>The host's main window: an MDI container with command line, status bar, dock area and tool-window images.</summary>
    public class MainForm : Form
    {
        public MainForm(Workspace ws)
        {
            Text = "AldaVio";
            IsMdiContainer = true;
            Size = new Size(1200, 800);
            CommandLine = new CommandLine(ws) { Dock = DockStyle.Bottom, Height = 160 };
            TheDockManager = new DockManager(ilToolWindow);
            var explorer = TheDockManager.AddPanel(DockingStyle.Left);
            explorer.Name = "ProjectExplorer";
            explorer.Text = "Project Explorer";
            Controls.Add(TheDockManager.Area);
            Controls.Add(CommandLine);
            Controls.Add(ribbonStatusBar1);
            ribbonStatusBar1.ItemLinks.Add(new BarButtonItem { Caption = "Ready" });
            ribbonStatusBar1.ItemLinks.Add(new BarButtonItem { Caption = "Mode: " + ws.AppMode });
            MdiChildActivate += (s, e) => TheTabManager.RaiseSelectedPageChanged(this);
            Controls.OfType<MdiClient>().Single().ControlRemoved += (s, e) => TheTabManager.RaiseSelectedPageChanged(this);
        }

        public CommandLine CommandLine { get; }
        public RibbonStatusBar ribbonStatusBar1 = new RibbonStatusBar();
        public DockManager TheDockManager { get; }
        public XtraTabbedMdiManager TheTabManager { get; } = new XtraTabbedMdiManager();
        public ImageList ilToolWindow = new ImageList();
    }

    /// <summary>The command line: a history and an input box that runs typed commands.</summary>
    public class CommandLine : UserControl
    {
        readonly Workspace ws;
        public readonly ListBox History = new ListBox { Dock = DockStyle.Fill, HorizontalScrollbar = true };
        readonly TextBox input = new TextBox { Dock = DockStyle.Bottom };

        public CommandLine(Workspace ws)
        {
            this.ws = ws;
            Controls.Add(History);
            Controls.Add(input);
            input.KeyDown += (s, e) =>
            {
                if (e.KeyCode != Keys.Enter) return;
                var text = input.Text;
                input.Clear();
                try { Run(text); }
                catch (Exception ex) { AppendHistory("Error: " + ex.Message); }
            };
        }

        public void AppendHistory(string text)
        {
            History.Items.Add(text);
            History.TopIndex = History.Items.Count - 1;
            Console.WriteLine(text);
        }

        /// <summary>Runs a built-in command with its argument after a space, or a plug-in command by its whole name.</summary>
        public void Run(string line)
        {
            line = line.Trim();
            var parts = line.Split(new[] { ' ' }, 2);
            var argument = parts.Length > 1 ? parts[1].Trim() : null;
            AppendHistory("Command: " + line);
            switch (parts[0].ToLowerInvariant())
            {
                case "open": ws.OpenDrawing(argument); break;
                case "openproject": ws.OpenProject(argument); break;
                case "link": ws.LinkPointers(); break;
                case "layout": ws.ShowLayout(argument); break;
                default:
                    if (!ws.Commands.Run(ws, line)) AppendHistory("Unknown command: " + line);
                    break;
            }
        }
    }

    namespace DrawingForm
    {
        /// <summary>The drawing window: lists the figures of the active layout, one line each; the selected lines are the grip selection.</summary>
        public class frmDraw : Form
        {
            readonly ListBox figures = new ListBox { Dock = DockStyle.Fill, SelectionMode = SelectionMode.MultiExtended, HorizontalScrollbar = true };

            public frmDraw(vdDocument document, Workspace ws)
            {
                figures.MouseUp += (s, e) => { if (e.Button == MouseButtons.Right) QueryContextMenu(ws, e.Location); };
                Document = document;
                Text = document.ToString();
                Size = new Size(640, 420);
                Controls.Add(figures);
                document.ActionControl = figures;
                document.GripSelection = () => GetGripSelection(true);
                document.Redrawn += (s, e) => ShowFigures();
                ShowFigures();
            }

            public vdDocument Document { get; }

            /// <summary>The drawing's context menu, which plug-ins fill on each right click.</summary>
            public PopupMenu PopupMenu { get; } = new PopupMenu(new BarManager());

            /// <summary>A right click: the plug-ins add their items, then the menu is shown.</summary>
            public void QueryContextMenu(Workspace ws, Point location)
            {
                ws.RaiseQueryContextPopupMenuItems(PopupMenu);
                PopupMenu.ShowPopup(figures, location);
            }

            /// <summary>The project's row of this drawing, or null.</summary>
            public Drawings DrawingsItem { get; set; }

            public vdSelection GetGripSelection(bool create)
            {
                var selection = new vdSelection("Grips");
                foreach (var figure in figures.SelectedItems.Cast<VectorDraw.Professional.vdPrimaries.vdFigure>())
                    selection.AddItem(figure, false, vdSelection.AddItemCheck.Nochecking);
                return selection;
            }

            /// <summary>Selects the figures with these handles.</summary>
            public void Select(params string[] handles)
            {
                figures.ClearSelected();
                for (int i = 0; i < figures.Items.Count; i++)
                    if (handles.Contains(((VectorDraw.Professional.vdPrimaries.vdFigure)figures.Items[i]).Handle)) figures.SetSelected(i, true);
            }

            void ShowFigures()
            {
                figures.BeginUpdate();
                figures.Items.Clear();
                foreach (var figure in Document.ActiveLayOut.Entities) figures.Items.Add(figure);
                figures.EndUpdate();
            }
        }
    }

    namespace Enums
    {
        public enum PresetModes { BlockProperties }
        public enum CreationModes { WithStockShape, WithoutShape }
    }

    namespace HelperClasses
    {
        public static class Paths
        {
            /// <summary>A folder of the host's support files, e.g. %BLOCKS%.</summary>
            public static string GetSupportPath(string key) =>
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "support", key.Trim('%'));
        }

        public class Utilities
        {
            readonly Workspace ws;
            public Utilities(Workspace ws) { this.ws = ws; }

            /// <summary>Sets an attribute that the insert has; one that it lacks is ignored.</summary>
            public void SafeSetAttributeValue(VectorDraw.Professional.vdFigures.vdInsert insert, string tag, string value)
            {
                var attribute = insert.Attributes.FindTagName(tag);
                if (attribute != null) attribute.ValueString = value;
            }

            /// <summary>Shows the project's systems in a grid window, with the system's row and the column current.</summary>
            public void ZoomShowSystemInDatabase(Systems system, esColumnMetadata column)
            {
                var systems = new SystemsCollection(ws.CurrentProjectConnection);
                systems.LoadAll();
                var table = new System.Data.DataTable("Systems");
                foreach (var name in systems.First().Values.Keys) table.Columns.Add(name);
                foreach (var row in systems) table.Rows.Add(row.Values.Values.ToArray());
                var grid = new DataGridView { Dock = DockStyle.Fill, DataSource = table, ReadOnly = true };
                var form = new Form { Text = "Database - Systems", MdiParent = ws.MainForm };
                form.Controls.Add(grid);
                form.Show();
                var index = systems.ToList().FindIndex(s => s.SysNameID == system.SysNameID);
                grid.CurrentCell = grid.Rows[index].Cells[column.Name];
            }
        }
    }

    namespace Delegates
    {
        public class WCGenericEventArgs : EventArgs { }
        public class WCCurrentProjectChangedEventArgs : EventArgs { }
        public delegate void WCCurrentProjectChangedDelegate(object sender, WCCurrentProjectChangedEventArgs e);

        public class ApplySysNameRuleEventArgs : EventArgs
        {
            public Systems TheSystem { get; set; }
            public bool Handled { get; set; }
        }

        public delegate void ApplyRuleAssignSysNameBeforeEditeDelegate(object sender, ApplySysNameRuleEventArgs e);
        public delegate void ApplyRuleAssignSysNameAfterEditeDelegate(object sender, ApplySysNameRuleEventArgs e);

        public class ApplyCableRuleEventArgs : EventArgs
        {
            public Cables TheCable { get; set; }
            public bool Handled { get; set; }
        }

        public delegate void ApplyRuleAssignCableBeforeEditeDelegate(object sender, ApplyCableRuleEventArgs e);
        public delegate void ApplyRuleAssignCableAfterEditeDelegate(object sender, ApplyCableRuleEventArgs e);

        public class LinkPointersEventArgs : EventArgs
        {
            public Cables TheCable { get; set; }
            public VectorDraw.Professional.vdFigures.vdInsert SrcPointer { get; set; }
            public vdDocument SrcDocument { get; set; }
            public VectorDraw.Professional.vdFigures.vdInsert DestPointer { get; set; }
            public vdDocument DestDocument { get; set; }
        }

        public delegate void BeforeLinkPointersDelegate(object sender, LinkPointersEventArgs e);
        public delegate void AfterLinkPointersDelegate(object sender, LinkPointersEventArgs e);
        public delegate void WCGenericEventHandler(object sender, WCGenericEventArgs e);
    }
}
