using System.Windows.Forms;

namespace KonfigWerkzeug
{
    partial class GUI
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
            this.PRB_Progress = new System.Windows.Forms.ProgressBar();
            this.LBL_Pct = new System.Windows.Forms.Label();
            this.TXB_Status = new System.Windows.Forms.TextBox();
            this.STS_Status = new System.Windows.Forms.StatusStrip();
            this.TSL_Left = new System.Windows.Forms.ToolStripStatusLabel();
            this.TSL_Right = new System.Windows.Forms.ToolStripStatusLabel();
            this.SuspendLayout();
            this.STS_Status.Items.AddRange(new ToolStripItem[] { this.TSL_Left, this.TSL_Right });
            this.Controls.Add(this.PRB_Progress);
            this.Controls.Add(this.LBL_Pct);
            this.Controls.Add(this.TXB_Status);
            this.Controls.Add(this.STS_Status);
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Name = "GUI";
            this.Text = "Configtool";
            this.ResumeLayout(false);
        }

        public System.Windows.Forms.ProgressBar PRB_Progress;
        public System.Windows.Forms.Label LBL_Pct;
        public System.Windows.Forms.TextBox TXB_Status;
        private System.Windows.Forms.StatusStrip STS_Status;
        public System.Windows.Forms.ToolStripStatusLabel TSL_Left;
        public System.Windows.Forms.ToolStripStatusLabel TSL_Right;
    }
}
