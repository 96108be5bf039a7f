namespace AudioKonfigTool2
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
            this.checkBox_EnableGrouping = new System.Windows.Forms.CheckBox();
            this.lblWarning = new System.Windows.Forms.Label();
            this.comboBox_TriggerType = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            this.Controls.Add(this.checkBox_EnableGrouping);
            this.Controls.Add(this.lblWarning);
            this.Controls.Add(this.comboBox_TriggerType);
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Name = "AudiConfigTool";
            this.Text = "Audio Configuration 2";
            this.ResumeLayout(false);
        }

        public System.Windows.Forms.CheckBox checkBox_EnableGrouping;
        public System.Windows.Forms.Label lblWarning;
        public System.Windows.Forms.ComboBox comboBox_TriggerType;
    }
}
