/*
 * Shows an empty 300 by 200 DevExpress dialog that has no controls of its own.
 */
namespace DevExFormsExample
{
    /// <summary>The test dialog that TestDXE2 shows.</summary>
    public partial class Form2 : DevExpress.XtraEditors.XtraForm
    {
        public Form2()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.ClientSize = new System.Drawing.Size(300, 200);
            this.Name = "Form2";
        }
    }
}
