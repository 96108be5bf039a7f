using System.Windows.Forms;

namespace KonfigWerkzeug {
partial class DialogAbout {

    //Form overrides dispose to clean up the component list.
    [System.Diagnostics.DebuggerNonUserCode()]
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    //Required by the Windows Form Designer
    private System.ComponentModel.IContainer components;

    //NOTE: The following procedure is required by the Windows Form Designer
    //It can be modified using the Windows Form Designer.  
    //Do not modify it using the code editor.
    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent() {

            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogAbout));
            this.GRB_Description = new System.Windows.Forms.GroupBox();
            this.LBL_Description = new System.Windows.Forms.Label();
            this.LBL_Name = new System.Windows.Forms.Label();
            this.LBL_Disclaimer = new System.Windows.Forms.Label();
            this.PCB_Logo = new System.Windows.Forms.PictureBox();
            this.GRB_Description.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PCB_Logo)).BeginInit();
            this.SuspendLayout();
            //
            //GRB_Description
            //
            this.GRB_Description.AutoSize = true;
            this.GRB_Description.BackColor = System.Drawing.SystemColors.Control;
            this.GRB_Description.Controls.Add(this.PCB_Logo);
            this.GRB_Description.Controls.Add(this.LBL_Description);
            this.GRB_Description.Controls.Add(this.LBL_Name);
            this.GRB_Description.Location = new System.Drawing.Point(10, 26);
            this.GRB_Description.Name = "GRB_Description";
            this.GRB_Description.Size = new System.Drawing.Size(541, 107);
            this.GRB_Description.TabIndex = 0;
            this.GRB_Description.TabStop = false;
            //
            //LBL_Description
            //
            this.LBL_Description.AutoSize = true;
            this.LBL_Description.Location = new System.Drawing.Point(10, 41);
            this.LBL_Description.Name = "LBL_Description";
            this.LBL_Description.Size = new System.Drawing.Size(60, 13);
            this.LBL_Description.TabIndex = 1;
            this.LBL_Description.Text = "Description";
            //
            //LBL_Name
            //
            this.LBL_Name.AutoSize = true;
            this.LBL_Name.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBL_Name.Location = new System.Drawing.Point(10, 16);
            this.LBL_Name.Name = "LBL_Name";
            this.LBL_Name.Size = new System.Drawing.Size(39, 13);
            this.LBL_Name.TabIndex = 0;
            this.LBL_Name.Text = "Name";
            //
            //LBL_Disclaimer
            //
            this.LBL_Disclaimer.AutoSize = true;
            this.LBL_Disclaimer.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.25f);
            this.LBL_Disclaimer.Location = new System.Drawing.Point(12, 145);
            this.LBL_Disclaimer.Name = "LBL_Disclaimer";
            this.LBL_Disclaimer.Size = new System.Drawing.Size(54, 13);
            this.LBL_Disclaimer.TabIndex = 5;
            this.LBL_Disclaimer.Text = "Disclaimer";
            //
            //PCB_Logo
            //
            this.PCB_Logo.Location = new System.Drawing.Point(355, 19);
            this.PCB_Logo.Name = "PCB_Logo";
            this.PCB_Logo.Size = new System.Drawing.Size(171, 69);
            this.PCB_Logo.TabIndex = 3;
            this.PCB_Logo.TabStop = false;
            //
            //DialogAbout
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(563, 701);
            this.Controls.Add(this.LBL_Disclaimer);
            this.Controls.Add(this.GRB_Description);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = (System.Drawing.Icon)(resources.GetObject("$this.Icon"));
            this.MaximizeBox = false;
            this.Name = "DialogAbout";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "About";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DialogAbout_FormClosing);
            this.GRB_Description.ResumeLayout(false);
            this.GRB_Description.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PCB_Logo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    private System.Windows.Forms.GroupBox GRB_Description;
    private System.Windows.Forms.Label LBL_Name;
    private System.Windows.Forms.Label LBL_Description;
    private System.Windows.Forms.Label LBL_Disclaimer;
    private System.Windows.Forms.PictureBox PCB_Logo;
}

}
