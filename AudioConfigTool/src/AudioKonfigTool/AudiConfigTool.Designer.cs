namespace AudioKonfigTool
{
    partial class AudiConfigTool
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.PNL_Params = new System.Windows.Forms.Panel();
            this.GRP_Hysteresis = new System.Windows.Forms.GroupBox();
            this.GRP_Timings = new System.Windows.Forms.GroupBox();
            this.GRP_Parameter = new System.Windows.Forms.GroupBox();
            this.CHK_OnlyPosEdge = new System.Windows.Forms.CheckBox();
            this.CHK_AckAll = new System.Windows.Forms.CheckBox();
            this.CHK_Poti = new System.Windows.Forms.CheckBox();
            this.CHK_PreemptiveScheduling = new System.Windows.Forms.CheckBox();
            this.CHK_CommandBuffer = new System.Windows.Forms.CheckBox();
            this.CMB_Compression = new System.Windows.Forms.ComboBox();
            this.CMB_SampleRate = new System.Windows.Forms.ComboBox();
            this.BTN_Save = new System.Windows.Forms.Button();
            this.BTN_Print = new System.Windows.Forms.Button();
            this.BTN_MemFile = new System.Windows.Forms.Button();
            this.LBL_Status = new System.Windows.Forms.Label();
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
            this.PNL_Params.SuspendLayout();
            this.SuspendLayout();
            // 
            // GRP_Hysteresis: low and high threshold of IN0..IN5 in volts (1.54 V steps, low 0 = AUTO)
            // 
            this.GRP_Hysteresis.Location = new System.Drawing.Point(0, 0);
            this.GRP_Hysteresis.Size = new System.Drawing.Size(330, 190);
            this.GRP_Hysteresis.Text = "Input Hysteresis [V] (Low 0 = AUTO)";
            this.GRP_Hysteresis.Controls.Add(NewLabel("Low", 60, 20));
            this.GRP_Hysteresis.Controls.Add(NewLabel("High", 180, 20));
            for (int i = 0; i < 6; i++)
            {
                this.GRP_Hysteresis.Controls.Add(NewLabel("IN" + i, 10, 45 + i * 23));
                this.NUD_Low[i] = NewNumeric(60, 43 + i * 23, 392.7M, 1.54M, 2);
                this.NUD_High[i] = NewNumeric(180, 43 + i * 23, 392.7M, 1.54M, 2);
                this.GRP_Hysteresis.Controls.Add(this.NUD_Low[i]);
                this.GRP_Hysteresis.Controls.Add(this.NUD_High[i]);
            }
            // 
            // GRP_Timings: Taccept and Tignore in 10 ms steps, the acknowledge input combination
            // 
            this.GRP_Timings.Location = new System.Drawing.Point(0, 195);
            this.GRP_Timings.Size = new System.Drawing.Size(330, 100);
            this.GRP_Timings.Text = "Delay Timings [ms] / Acknowledgement";
            this.NUD_Taccept = NewNumeric(180, 18, 2550, 10, 0);
            this.NUD_Tignore = NewNumeric(180, 43, 2550, 10, 0);
            this.NUD_AckCombination = NewNumeric(180, 68, 63, 1, 0);
            this.GRP_Timings.Controls.Add(NewLabel("ParamTaccept:", 10, 20));
            this.GRP_Timings.Controls.Add(NewLabel("ParamTignoreEqual:", 10, 45));
            this.GRP_Timings.Controls.Add(NewLabel("InputCombination:", 10, 70));
            this.GRP_Timings.Controls.Add(this.NUD_Taccept);
            this.GRP_Timings.Controls.Add(this.NUD_Tignore);
            this.GRP_Timings.Controls.Add(this.NUD_AckCombination);
            // 
            // GRP_Parameter
            // 
            this.GRP_Parameter.Location = new System.Drawing.Point(0, 300);
            this.GRP_Parameter.Size = new System.Drawing.Size(330, 140);
            this.GRP_Parameter.Text = "Parameter";
            System.Windows.Forms.CheckBox[] Flags = { this.CHK_OnlyPosEdge, this.CHK_AckAll, this.CHK_Poti, this.CHK_PreemptiveScheduling, this.CHK_CommandBuffer };
            string[] FlagNames = { "EnableOnlyPositiveEdge", "EnableAcknowledgeAll", "EnablePotentiometer", "EnablePreemtiveScheduling", "EnableCommandBuffer" };
            for (int i = 0; i < 5; i++)
            {
                Flags[i].Location = new System.Drawing.Point(10, 20 + i * 23);
                Flags[i].Size = new System.Drawing.Size(300, 20);
                Flags[i].Name = "CHK_" + FlagNames[i];
                Flags[i].Text = FlagNames[i];
                Flags[i].CheckedChanged += new System.EventHandler(this.Param_Changed);
                this.GRP_Parameter.Controls.Add(Flags[i]);
            }
            // 
            // CMB_Compression, CMB_SampleRate: the index is the code, the text the name PRINT_Config prints
            // 
            this.CMB_Compression.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CMB_Compression.Items.AddRange(new object[] {
            "ADPCM2", "ADPCM3", "ADPCM4", "ADPCM5", "ULAW6", "ULAW7", "ULAW8", "DULAW6", "DULAW7", "DULAW8",
            "VBR High Compression", "VBR Moderate Compession"});
            this.CMB_Compression.Location = new System.Drawing.Point(130, 447);
            this.CMB_Compression.Size = new System.Drawing.Size(200, 21);
            this.CMB_Compression.SelectedIndex = 0;
            this.CMB_Compression.SelectedIndexChanged += new System.EventHandler(this.Param_Changed);
            this.CMB_SampleRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CMB_SampleRate.Items.AddRange(new object[] {
            "5.9 kHz", "7.8 kHz", "9.4 kHz", "11.7 kHz", "18.8 kHz", "23.4 kHz", "46.9 kHz"});
            this.CMB_SampleRate.Location = new System.Drawing.Point(130, 475);
            this.CMB_SampleRate.Size = new System.Drawing.Size(200, 21);
            this.CMB_SampleRate.SelectedIndex = 0;
            this.CMB_SampleRate.SelectedIndexChanged += new System.EventHandler(this.Param_Changed);
            // 
            // BTN_Save, BTN_Print, BTN_MemFile
            // 
            this.BTN_Save.Location = new System.Drawing.Point(0, 510);
            this.BTN_Save.Size = new System.Drawing.Size(100, 25);
            this.BTN_Save.Text = "Save";
            this.BTN_Save.Click += new System.EventHandler(this.BTN_Save_Click);
            this.BTN_Print.Location = new System.Drawing.Point(115, 510);
            this.BTN_Print.Size = new System.Drawing.Size(100, 25);
            this.BTN_Print.Text = "Print";
            this.BTN_Print.Click += new System.EventHandler(this.BTN_Print_Click);
            this.BTN_MemFile.Location = new System.Drawing.Point(230, 510);
            this.BTN_MemFile.Size = new System.Drawing.Size(100, 25);
            this.BTN_MemFile.Text = "Create MEM-File";
            this.BTN_MemFile.Click += new System.EventHandler(this.BTN_MemFile_Click);
            // 
            // PNL_Params: everything but the playlist, locked while a grid row is invalid
            // 
            this.PNL_Params.Controls.Add(this.GRP_Hysteresis);
            this.PNL_Params.Controls.Add(this.GRP_Timings);
            this.PNL_Params.Controls.Add(this.GRP_Parameter);
            this.PNL_Params.Controls.Add(NewLabel("Compression Type:", 0, 450));
            this.PNL_Params.Controls.Add(this.CMB_Compression);
            this.PNL_Params.Controls.Add(NewLabel("Sample Rate:", 0, 478));
            this.PNL_Params.Controls.Add(this.CMB_SampleRate);
            this.PNL_Params.Controls.Add(this.BTN_Save);
            this.PNL_Params.Controls.Add(this.BTN_Print);
            this.PNL_Params.Controls.Add(this.BTN_MemFile);
            this.PNL_Params.Location = new System.Drawing.Point(655, 12);
            this.PNL_Params.Name = "PNL_Params";
            this.PNL_Params.Size = new System.Drawing.Size(330, 540);
            // 
            // LBL_Status
            // 
            this.LBL_Status.Location = new System.Drawing.Point(12, 420);
            this.LBL_Status.Size = new System.Drawing.Size(630, 40);
            // 
            // printDocument1, printPreviewDialog1
            // 
            this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
            this.printPreviewDialog1.Document = this.printDocument1;
            // 
            // AudiConfigTool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 565);
            this.Controls.Add(this.PNL_Params);
            this.Controls.Add(this.LBL_Status);
            this.Name = "AudiConfigTool";
            this.Text = "Audio Configuration";
            this.PNL_Params.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label NewLabel(string Text, int x, int y)
        {
            System.Windows.Forms.Label Label = new System.Windows.Forms.Label();
            Label.Text = Text;
            Label.AutoSize = true;
            Label.Location = new System.Drawing.Point(x, y);
            return Label;
        }

        private System.Windows.Forms.NumericUpDown NewNumeric(int x, int y, decimal Maximum, decimal Increment, int DecimalPlaces)
        {
            System.Windows.Forms.NumericUpDown Numeric = new KonfigWerkzeug.CNumericUpDown();
            Numeric.Location = new System.Drawing.Point(x, y);
            Numeric.Size = new System.Drawing.Size(100, 20);
            Numeric.Maximum = Maximum;
            Numeric.Increment = Increment;
            Numeric.DecimalPlaces = DecimalPlaces;
            Numeric.ValueChanged += new System.EventHandler(this.Param_Changed);
            return Numeric;
        }

        #endregion

        internal System.Windows.Forms.Panel PNL_Params;
        private System.Windows.Forms.GroupBox GRP_Hysteresis;
        private System.Windows.Forms.GroupBox GRP_Timings;
        private System.Windows.Forms.GroupBox GRP_Parameter;
        internal System.Windows.Forms.NumericUpDown[] NUD_Low = new System.Windows.Forms.NumericUpDown[6];
        internal System.Windows.Forms.NumericUpDown[] NUD_High = new System.Windows.Forms.NumericUpDown[6];
        internal System.Windows.Forms.NumericUpDown NUD_Taccept;
        internal System.Windows.Forms.NumericUpDown NUD_Tignore;
        internal System.Windows.Forms.NumericUpDown NUD_AckCombination;
        internal System.Windows.Forms.CheckBox CHK_OnlyPosEdge;
        internal System.Windows.Forms.CheckBox CHK_AckAll;
        internal System.Windows.Forms.CheckBox CHK_Poti;
        internal System.Windows.Forms.CheckBox CHK_PreemptiveScheduling;
        internal System.Windows.Forms.CheckBox CHK_CommandBuffer;
        internal System.Windows.Forms.ComboBox CMB_Compression;
        internal System.Windows.Forms.ComboBox CMB_SampleRate;
        internal System.Windows.Forms.Button BTN_Save;
        private System.Windows.Forms.Button BTN_Print;
        private System.Windows.Forms.Button BTN_MemFile;
        internal System.Windows.Forms.Label LBL_Status;
        internal System.Drawing.Printing.PrintDocument printDocument1;
        private System.Windows.Forms.PrintPreviewDialog printPreviewDialog1;
    }
}
