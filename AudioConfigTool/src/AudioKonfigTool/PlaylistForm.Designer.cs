namespace AudioKonfigTool
{
    partial class PlaylistForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataGridView1 = new CDataGridView();
            this.BinaryInput = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AudioFile = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FileName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SetFile = new System.Windows.Forms.DataGridViewButtonColumn();
            this.Ack = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Loop = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Volume = new System.Windows.Forms.DataGridViewComboBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.BinaryInput,
            this.AudioFile,
            this.FileName,
            this.SetFile,
            this.Ack,
            this.Loop,
            this.Volume});
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.Location = new System.Drawing.Point(0, 0);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.Size = new System.Drawing.Size(637, 396);
            this.dataGridView1.TabIndex = 2;
            this.dataGridView1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
            this.dataGridView1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellValueChanged);
            this.dataGridView1.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridView1_CurrentCellDirtyStateChanged);
            this.dataGridView1.RowHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_RowHeaderMouseClick);
            this.dataGridView1.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dataGridView1_RowsAdded);
            this.dataGridView1.RowValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_RowValidated);
            this.dataGridView1.RowValidating += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridView1_RowValidating);
            // 
            // BinaryInput
            // 
            this.BinaryInput.FillWeight = 80F;
            this.BinaryInput.Frozen = true;
            this.BinaryInput.HeaderText = "BinaryInput (1-63)";
            this.BinaryInput.Name = "BinaryInput";
            this.BinaryInput.Width = 80;
            // 
            // AudioFile
            // 
            this.AudioFile.HeaderText = "AudioFile";
            this.AudioFile.Name = "AudioFile";
            this.AudioFile.ReadOnly = true;
            this.AudioFile.Visible = false;
            this.AudioFile.Width = 300;
            // 
            // FileName
            // 
            this.FileName.HeaderText = "AudioFile";
            this.FileName.Name = "FileName";
            this.FileName.ReadOnly = true;
            this.FileName.Width = 300;
            // 
            // SetFile
            // 
            this.SetFile.HeaderText = "SetFile";
            this.SetFile.Name = "SetFile";
            this.SetFile.Text = "Add";
            this.SetFile.ToolTipText = "AddNewFile";
            this.SetFile.UseColumnTextForButtonValue = true;
            this.SetFile.Width = 50;
            // 
            // Ack
            // 
            this.Ack.HeaderText = "Ack";
            this.Ack.Name = "Ack";
            this.Ack.Width = 40;
            // 
            // Loop
            // 
            this.Loop.HeaderText = "Loop";
            this.Loop.Name = "Loop";
            this.Loop.Width = 40;
            // 
            // Volume
            // 
            this.Volume.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Volume.HeaderText = "Volume";
            this.Volume.Items.AddRange(new object[] {
            "-0 dB",
            "-6.5 dB",
            "-13 dB",
            "-19.5 dB",
            "-26 dB",
            "-32.5 dB",
            "-39 dB",
            "-45.5 dB"});
            this.Volume.Name = "Volume";
            // 
            // PlaylistForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView1);
            this.Name = "PlaylistForm";
            this.Size = new System.Drawing.Size(638, 399);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private CDataGridView dataGridView1;
        private System.Windows.Forms.DataGridViewTextBoxColumn BinaryInput;
        private System.Windows.Forms.DataGridViewTextBoxColumn AudioFile;
        private System.Windows.Forms.DataGridViewTextBoxColumn FileName;
        private System.Windows.Forms.DataGridViewButtonColumn SetFile;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Ack;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Loop;
        private System.Windows.Forms.DataGridViewComboBoxColumn Volume;
    }
}
