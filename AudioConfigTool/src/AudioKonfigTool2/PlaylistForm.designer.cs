namespace AudioKonfigTool2
{
    partial class PlaylistForm
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataGridView1 = new AudioKonfigTool2.CDataGridView();
            this.BinaryInput = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AudioFile = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FileName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SetFile = new System.Windows.Forms.DataGridViewButtonColumn();
            this.Ack = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Loop = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.PlayOnce = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Volume = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sampleRate = new System.Windows.Forms.DataGridViewTextBoxColumn();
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
            this.PlayOnce,
            this.Volume,
            this.sampleRate});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView1.Location = new System.Drawing.Point(3, 3);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.Size = new System.Drawing.Size(726, 396);
            this.dataGridView1.TabIndex = 2;
            this.dataGridView1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
            this.dataGridView1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellValueChanged);
            this.dataGridView1.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridView1_CurrentCellDirtyStateChanged);
            this.dataGridView1.RowHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_RowHeaderMouseClick);
            this.dataGridView1.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dataGridView1_RowsAdded);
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
            // PlayOnce
            // 
            this.PlayOnce.HeaderText = "Play Once";
            this.PlayOnce.Name = "PlayOnce";
            this.PlayOnce.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.PlayOnce.Width = 40;
            // 
            // Volume
            // 
            this.Volume.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Volume.HeaderText = "Volume damping [-dB]";
            this.Volume.Name = "Volume";
            // 
            // sampleRate
            // 
            this.sampleRate.HeaderText = "sampleRate";
            this.sampleRate.Name = "sampleRate";
            this.sampleRate.Visible = false;
            // 
            // PlaylistForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView1);
            this.Name = "PlaylistForm";
            this.Size = new System.Drawing.Size(732, 399);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private AudioKonfigTool2.CDataGridView dataGridView1;
        private System.Windows.Forms.DataGridViewTextBoxColumn BinaryInput;
        private System.Windows.Forms.DataGridViewTextBoxColumn AudioFile;
        private System.Windows.Forms.DataGridViewTextBoxColumn FileName;
        private System.Windows.Forms.DataGridViewButtonColumn SetFile;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Ack;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Loop;
        private System.Windows.Forms.DataGridViewCheckBoxColumn PlayOnce;
        private System.Windows.Forms.DataGridViewTextBoxColumn Volume;
        private System.Windows.Forms.DataGridViewTextBoxColumn sampleRate;
    }
}
