// Stand-in for the DevExpress WinForms suite, which no registry serves: thin Windows Forms
// controls with only the members that the plug-ins call. Not DevExpress's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True, False }
}

namespace DevExpress.XtraEditors
{
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text) => MessageBox.Show(text);
        public static DialogResult Show(IWin32Window owner, string text) => MessageBox.Show(owner, text);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) => MessageBox.Show(text, caption, buttons);
    }

    public class XtraForm : Form { }
    public class CheckEdit : CheckBox { }

    /// <summary>A text editor with a [...] button.</summary>
    public class ButtonEdit : UserControl
    {
        readonly TextBox box = new TextBox { Dock = DockStyle.Fill };

        public ButtonEdit()
        {
            var button = new Button { Text = "...", Dock = DockStyle.Right, Width = 30 };
            button.Click += (s, e) => ButtonClick?.Invoke(this, e);
            Controls.Add(box);
            Controls.Add(button);
            Height = box.Height;
        }

        public override string Text { get => box.Text; set => box.Text = value; }
        /// <summary>
        /// ButtonClick is a plain EventHandler with EventArgs here; DevExpress raises it with
        /// ButtonPressedEventArgs that name the button pressed.
        /// </summary>
        public event EventHandler ButtonClick;
    }
}

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item) { Item = item; }
        public BarItem Item { get; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class BarManager { }

    public class BarItem : System.ComponentModel.Component
    {
        public string Caption { get; set; }
        public string Name { get; set; }
        public Image Glyph { get; set; }
        public DevExpress.Utils.DefaultBoolean AllowGlyphSkinning { get; set; }
        public BarItemVisibility Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public event ItemClickEventHandler ItemClick;

        /// <summary>What a click on the item's link does.</summary>
        public virtual void PerformClick()
        {
            if (Enabled) ItemClick?.Invoke(this, new ItemClickEventArgs(this));
        }

        internal ToolStripItem ToToolStripItem()
        {
            var b = new ToolStripButton(Caption, Glyph) { Enabled = Enabled, Visible = Visibility != BarItemVisibility.Never, Name = Name };
            if (this is BarCheckItem c) b.Checked = c.Checked;
            b.Click += (s, e) => { PerformClick(); if (this is BarCheckItem ci) b.Checked = ci.Checked; };
            return b;
        }
    }

    public class BarCheckItem : BarItem
    {
        public bool Checked { get; set; }

        public override void PerformClick()
        {
            if (Enabled) Checked = !Checked;
            base.PerformClick();
        }
    }

    public class BarButtonItem : BarItem
    {
        public BarButtonItem() { }
        /// <summary>
        /// The manager is ignored here; in DevExpress this constructor also adds the item to the
        /// manager's Items.
        /// </summary>
        public BarButtonItem(BarManager manager, string caption) { Caption = caption; }
    }

    public class BarItemLink
    {
        internal BarItemLink(BarItem item) { Item = item; }
        public BarItem Item { get; }
    }

    /// <summary>The links of a bar or menu; each change is handed to the control that shows them.</summary>
    public class BarItemLinkCollection : IEnumerable<BarItemLink>
    {
        readonly List<BarItemLink> links = new List<BarItemLink>();
        internal event Action Changed;

        public int Count => links.Count;
        public BarItemLink this[int index] => links[index];

        public BarItemLink Insert(int index, BarItem item)
        {
            var link = new BarItemLink(item);
            links.Insert(Math.Min(index, links.Count), link);
            Changed?.Invoke();
            return link;
        }

        public BarItemLink Add(BarItem item) => Insert(links.Count, item);

        public void Remove(BarItemLink link)
        {
            links.Remove(link);
            Changed?.Invoke();
        }

        public IEnumerator<BarItemLink> GetEnumerator() => links.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class PopupMenu
    {
        public PopupMenu(BarManager manager) { Manager = manager; }
        public BarManager Manager { get; }
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();

        public void ShowPopup(Control control, Point location)
        {
            var menu = new ContextMenuStrip();
            foreach (var link in ItemLinks) menu.Items.Add(link.Item.ToToolStripItem());
            menu.Show(control, location);
        }
    }
}

namespace DevExpress.XtraBars.Ribbon
{
    using DevExpress.XtraBars;

    /// <summary>A status strip that shows its item links.</summary>
    public class RibbonStatusBar : StatusStrip
    {
        public RibbonStatusBar()
        {
            ItemLinks.Changed += () =>
            {
                Items.Clear();
                foreach (var link in ItemLinks) Items.Add(link.Item.ToToolStripItem());
            };
        }

        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
    }
}

namespace DevExpress.XtraTabbedMdi
{
    public class XtraTabbedMdiManager
    {
        /// <summary>
        /// Here this event is raised only through RaiseSelectedPageChanged, not by any change of
        /// page, whereas DevExpress raises it whenever the selected page changes.
        /// </summary>
        public event EventHandler SelectedPageChanged;
        internal void RaiseSelectedPageChanged(object sender) => SelectedPageChanged?.Invoke(sender, EventArgs.Empty);
    }
}

namespace DevExpress.XtraBars.Docking
{
    public enum DockingStyle { Float, Top, Bottom, Left, Right, Fill }
    public enum DockVisibility { Visible, Hidden, AutoHide }

    /// <summary>A dock panel; every panel is a tab page of the manager's one dock area.</summary>
    public class DockPanel : TabPage
    {
        public Guid ID { get; set; }
        public string Hint { get; set; }

        DockVisibility visibility;
        public DockVisibility Visibility
        {
            get => visibility;
            set
            {
                visibility = value;
                // AutoHide is treated like Visible here and keeps a full tab, whereas DevExpress
                // collapses an auto-hidden panel to the edge of its container.
                if (value == DockVisibility.Hidden) Manager.Area.TabPages.Remove(this);
                else if (Parent == null) Manager.Area.TabPages.Add(this);
            }
        }

        internal DockManager Manager;

        public void DockAsTab(DockPanel panel)
        {
            Manager.Area.TabPages.Remove(this);
            Manager.Area.TabPages.Insert(Manager.Area.TabPages.IndexOf(panel) + 1, this);
        }

        public new void Show() => Manager.Area.SelectedTab = this;
    }

    public class DockManager
    {
        internal readonly TabControl Area = new TabControl { Dock = DockStyle.Left, Width = 300 };

        public DockManager(ImageList images) { Area.ImageList = images; }

        public DockPanelCollection Panels { get; } = new DockPanelCollection();

        /// <summary>
        /// The docking style is ignored here, and every panel becomes a tab of the one left-docked
        /// area, whereas DevExpress docks the new panel at the given side.
        /// </summary>
        public DockPanel AddPanel(DockingStyle style)
        {
            var panel = new DockPanel { Manager = this };
            Panels.List.Add(panel);
            Area.TabPages.Add(panel);
            return panel;
        }
    }

    public class DockPanelCollection : IEnumerable<DockPanel>
    {
        internal readonly List<DockPanel> List = new List<DockPanel>();
        public DockPanel this[string name] => List.FirstOrDefault(p => p.Name == name);
        public IEnumerator<DockPanel> GetEnumerator() => List.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
