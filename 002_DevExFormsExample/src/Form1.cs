namespace DevExFormsExample
{
    /// <summary>The test MDI child form that TestDXE1 opens.</summary>
    public partial class Form1 : DevExpress.XtraEditors.XtraForm
    {
        public Form1()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.ClientSize = new System.Drawing.Size(400, 300);
            this.Name = "Form1";
        }
    }
}
