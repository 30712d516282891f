/*
 * Provides two small favorites dialogs, both laid out in code. frmSelectSwitch builds one row per
 * folder from ucFavorites.Folders, in its Global, User, Project order, and each row has a check
 * box and an editable folder path. The caller reads the public check and edit fields after the
 * dialog closes. frmInput asks for a single file name and hands it back through EditValue. Both
 * use AddOkCancel, which places its buttons from ClientSize, so ClientSize must already be set
 * when it runs.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace FavoritesDemo
{
    /// <summary>Chooses the favorites folders to write to: Global, User and, with a project open, Project.</summary>
    public class frmSelectSwitch : XtraForm
    {
        public CheckEdit ceGlobal, ceUser, ceProject;
        public ButtonEdit beGlobal, beUser, beProject;

        public frmSelectSwitch(AldaVio.Workspace ws)
        {
            Text = "Add to Favorites";
            ClientSize = new Size(520, 150);
            StartPosition = FormStartPosition.CenterParent;
            var folders = ucFavorites.Folders(ws);
            ceGlobal = Row(0, "Global", folders[0], out beGlobal);
            ceUser = Row(1, "User", folders[1], out beUser);
            ceProject = Row(2, "Project", folders[2], out beProject);
            // With no project open, folders[2] is null, so the Project row starts unchecked and
            // disabled, and its path box is empty.
            ceProject.Enabled = beProject.Enabled = ceProject.Checked = folders[2] != null;
            var buttons = AddOkCancel(this);
            AcceptButton = buttons[0];
            CancelButton = buttons[1];
        }

        CheckEdit Row(int row, string text, string folder, out ButtonEdit path)
        {
            // Rows are 32 pixels apart; row 2 puts the check box at y 76 and the path box at y 74,
            // two pixels higher so their text lines up.
            var check = new CheckEdit { Text = text, Checked = true, Location = new Point(10, 12 + row * 32), Width = 80 };
            var edit = new ButtonEdit { Text = folder, Location = new Point(95, 10 + row * 32), Width = 415 };
            edit.ButtonClick += (s, e) =>
            {
                using (var dialog = new FolderBrowserDialog { SelectedPath = edit.Text })
                    if (dialog.ShowDialog(this) == DialogResult.OK) edit.Text = dialog.SelectedPath;
            };
            Controls.Add(check);
            Controls.Add(edit);
            path = edit;
            return check;
        }

        /// <summary>OK and Cancel at the form's bottom right.</summary>
        internal static Button[] AddOkCancel(Form form)
        {
            var buttons = new[] { ("OK", DialogResult.OK), ("Cancel", DialogResult.Cancel) }.Select((b, i) =>
                new Button { Text = b.Item1, DialogResult = b.Item2, Location = new Point(form.ClientSize.Width - 180 + i * 90, form.ClientSize.Height - 35) }).ToArray();
            form.Controls.AddRange(buttons);
            return buttons;
        }
    }

    /// <summary>Asks for a file name, with a [...] button to choose one.</summary>
    public class frmInput : XtraForm
    {
        readonly ButtonEdit edit;

        public frmInput(string title, string prompt, string value)
        {
            Text = title;
            ClientSize = new Size(520, 110);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(new Label { Text = prompt, Location = new Point(10, 10), Size = new Size(500, 20) });
            edit = new ButtonEdit { Text = value, Location = new Point(10, 35), Width = 500 };
            edit.ButtonClick += (s, e) =>
            {
                using (var dialog = new SaveFileDialog { FileName = edit.Text, OverwritePrompt = false })
                    if (dialog.ShowDialog(this) == DialogResult.OK) edit.Text = dialog.FileName;
            };
            Controls.Add(edit);
            frmSelectSwitch.AddOkCancel(this);
        }

        public string EditValue => edit.Text;
    }
}
