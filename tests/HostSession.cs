using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AldaVio;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace AldaVio.Tests
{
    /// <summary>
    /// The host as its start joins it, with the plug-ins of the output folder loaded. A Windows
    /// Forms timer answers each modal message box or dialog from Answers (OK when empty) and
    /// records its text in Shown.
    /// </summary>
    public sealed class HostSession : IDisposable
    {
        public static readonly string Bin = Path.GetDirectoryName(typeof(HostSession).Assembly.Location);
        static readonly FieldInfo MessageText = typeof(Form).Assembly
            .GetType("System.Windows.Forms.MessageBox+MessageBoxForm").GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);

        public readonly List<string> Shown = new List<string>();
        public readonly Queue<DialogResult> Answers = new Queue<DialogResult>();
        /// <summary>Called with each dialog before it is answered.</summary>
        public Action<Form> OnDialog;
        readonly Timer timer = new Timer { Interval = 50 };
        public readonly Workspace Ws;

        /// <param name="globalSql">SQL run on a fresh copy of the sample global database.</param>
        public HostSession(string mode = "Pro", string globalSql = "")
        {
            var global = Path.Combine(NewFolder(), "global.sql");
            File.WriteAllText(global, File.ReadAllText(Path.Combine(Bin, "sample", "global.sql")) + globalSql);
            timer.Tick += (s, e) =>
            {
                foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && f.DialogResult == DialogResult.None).ToList())
                {
                    var isBox = MessageText.DeclaringType.IsInstanceOfType(form);
                    Shown.Add(isBox ? (string)MessageText.GetValue(form) : form.Text);
                    if (!isBox) OnDialog?.Invoke(form);
                    form.DialogResult = Answers.Count > 0 ? Answers.Dequeue() : DialogResult.OK;
                }
            };
            timer.Start();
            Ws = Host.Program.Start(new NameValueCollection { { "AppMode", mode }, { "GlobalDatabase", Path.ChangeExtension(global, ".db3") }, { "CompanyName", "ACME" }, { "City", "Springfield" }, { "State", "IL" }, { "Zip", "62701" }, { "Phone", "555-0100" }, { "Address1", "1 Main St" } }, Bin);
        }

        public void Run(string command, params DialogResult[] answers)
        {
            foreach (var a in answers) Answers.Enqueue(a);
            Ws.MainForm.CommandLine.Run(command);
            Application.DoEvents();
        }

        /// <summary>A double click on a tree node, through the tree's own event.</summary>
        public static void DoubleClick(TreeView tree, TreeNode node) =>
            typeof(TreeView).GetMethod("OnNodeMouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(tree, new object[] { new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, 0, 0) });

        public List<string> History => Ws.MainForm.CommandLine.History.Items.Cast<string>().ToList();

        static string NewFolder() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "aldavio-" + Guid.NewGuid().ToString("N"))).FullName;

        /// <summary>Opens a fresh copy of the sample project, with the SQL run on its file.</summary>
        public string OpenProject(string projectSql = "")
        {
            var to = NewFolder();
            foreach (var file in Directory.GetFiles(Path.Combine(Bin, "sample", "DemoProject")).Where(f => !f.EndsWith(".db3")))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            File.AppendAllText(Path.Combine(to, "project.sql"), projectSql);
            Run("openproject " + to);
            return to;
        }

        public void Dispose()
        {
            Ws.MainForm.Close();
            timer.Dispose();
            Ws.MainForm.Dispose();
        }
    }
}
