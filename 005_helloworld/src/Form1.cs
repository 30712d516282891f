/*
 * Shows a Hello World message box; OK, or Enter through AcceptButton, ends a modal showing with
 * DialogResult.OK.
 */
namespace hello_world
{
    /// <summary>The dialog that the Hello World command shows.</summary>
    public partial class Form1 : System.Windows.Forms.Form
    {
        public Form1()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label = new System.Windows.Forms.Label();
            this.ok = new System.Windows.Forms.Button();
            this.label.Text = "Hello World!";
            this.label.Location = new System.Drawing.Point(20, 20);
            this.label.AutoSize = true;
            this.ok.Text = "OK";
            this.ok.Location = new System.Drawing.Point(100, 60);
            this.ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.AcceptButton = this.ok;
            this.ClientSize = new System.Drawing.Size(280, 100);
            this.Controls.Add(this.label);
            this.Controls.Add(this.ok);
            this.Text = "Hello World";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        }

        private System.Windows.Forms.Label label;
        private System.Windows.Forms.Button ok;
    }
}
