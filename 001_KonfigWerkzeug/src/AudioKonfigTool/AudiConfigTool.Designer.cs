namespace AudioKonfigTool
{
    partial class AudiConfigTool
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Name = "AudiConfigTool";
            this.Text = "Audio Configuration";
            this.ResumeLayout(false);
        }
    }
}
