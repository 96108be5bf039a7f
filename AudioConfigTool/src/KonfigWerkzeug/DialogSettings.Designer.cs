using System.Windows.Forms;

namespace KonfigWerkzeug {

partial class DialogSettings {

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

            this.CHK_EMVMode = new System.Windows.Forms.CheckBox();
            this.LBL_TestDuration = new System.Windows.Forms.Label();
            this.NUD_TestDuration = new KonfigWerkzeug.CNumericUpDown();
            this.LBL_SpiFrequency = new System.Windows.Forms.Label();
            this.CMB_SpiFrequency = new System.Windows.Forms.ComboBox();
            this.BTN_Send = new System.Windows.Forms.Button();
            this.BTN_Cancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.NUD_TestDuration)).BeginInit();
            this.SuspendLayout();
            //
            //CHK_EMVMode
            //
            this.CHK_EMVMode.Location = new System.Drawing.Point(12, 12);
            this.CHK_EMVMode.Name = "CHK_EMVMode";
            this.CHK_EMVMode.Size = new System.Drawing.Size(200, 20);
            this.CHK_EMVMode.TabIndex = 0;
            this.CHK_EMVMode.Text = "EMV mode";
            //
            //LBL_TestDuration
            //
            this.LBL_TestDuration.Location = new System.Drawing.Point(12, 45);
            this.LBL_TestDuration.Name = "LBL_TestDuration";
            this.LBL_TestDuration.Size = new System.Drawing.Size(130, 15);
            this.LBL_TestDuration.Text = "EMV test duration";
            //
            //NUD_TestDuration
            //
            this.NUD_TestDuration.Location = new System.Drawing.Point(150, 42);
            this.NUD_TestDuration.Maximum = new decimal(new int[] {255, 0, 0, 0});
            this.NUD_TestDuration.Name = "NUD_TestDuration";
            this.NUD_TestDuration.Size = new System.Drawing.Size(80, 20);
            this.NUD_TestDuration.TabIndex = 1;
            //
            //LBL_SpiFrequency
            //
            this.LBL_SpiFrequency.Location = new System.Drawing.Point(12, 75);
            this.LBL_SpiFrequency.Name = "LBL_SpiFrequency";
            this.LBL_SpiFrequency.Size = new System.Drawing.Size(130, 15);
            this.LBL_SpiFrequency.Text = "SPI frequency [MHz]";
            //
            //CMB_SpiFrequency
            //
            this.CMB_SpiFrequency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CMB_SpiFrequency.Items.AddRange(new object[] {"1", "2", "3"});
            this.CMB_SpiFrequency.Location = new System.Drawing.Point(150, 72);
            this.CMB_SpiFrequency.Name = "CMB_SpiFrequency";
            this.CMB_SpiFrequency.Size = new System.Drawing.Size(80, 21);
            this.CMB_SpiFrequency.TabIndex = 2;
            //
            //BTN_Send
            //
            this.BTN_Send.Location = new System.Drawing.Point(150, 110);
            this.BTN_Send.Name = "BTN_Send";
            this.BTN_Send.Size = new System.Drawing.Size(80, 25);
            this.BTN_Send.TabIndex = 3;
            this.BTN_Send.Text = "Send";
            this.BTN_Send.Click += new System.EventHandler(this.BTN_Send_Click);
            //
            //BTN_Cancel
            //
            this.BTN_Cancel.Location = new System.Drawing.Point(60, 110);
            this.BTN_Cancel.Name = "BTN_Cancel";
            this.BTN_Cancel.Size = new System.Drawing.Size(80, 25);
            this.BTN_Cancel.TabIndex = 4;
            this.BTN_Cancel.Text = "Cancel";
            this.BTN_Cancel.Click += new System.EventHandler(this.BTN_Cancel_Click);
            //
            //DialogSettings
            //
            this.AcceptButton = this.BTN_Send;
            this.CancelButton = this.BTN_Cancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(245, 150);
            this.Controls.Add(this.CHK_EMVMode);
            this.Controls.Add(this.LBL_TestDuration);
            this.Controls.Add(this.NUD_TestDuration);
            this.Controls.Add(this.LBL_SpiFrequency);
            this.Controls.Add(this.CMB_SpiFrequency);
            this.Controls.Add(this.BTN_Send);
            this.Controls.Add(this.BTN_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Device settings";
            ((System.ComponentModel.ISupportInitialize)(this.NUD_TestDuration)).EndInit();
            this.ResumeLayout(false);
        }

    private System.Windows.Forms.CheckBox CHK_EMVMode;
    private System.Windows.Forms.Label LBL_TestDuration;
    private System.Windows.Forms.NumericUpDown NUD_TestDuration;
    private System.Windows.Forms.Label LBL_SpiFrequency;
    private System.Windows.Forms.ComboBox CMB_SpiFrequency;
    private System.Windows.Forms.Button BTN_Send;
    private System.Windows.Forms.Button BTN_Cancel;
}

}
