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
            this.groupBox_Device = new System.Windows.Forms.GroupBox();
            this.label_TriggerType = new System.Windows.Forms.Label();
            this.comboBox_TriggerType = new System.Windows.Forms.ComboBox();
            this.label_DebounceTime = new System.Windows.Forms.Label();
            this.numericUpDown_DebounceTime = new KonfigWerkzeug.CNumericUpDown();
            this.label_IgnoreTime = new System.Windows.Forms.Label();
            this.numericUpDown_IgnoreTime = new KonfigWerkzeug.CNumericUpDown();
            this.label_AckComb = new System.Windows.Forms.Label();
            this.numericUpDown_AckComb = new KonfigWerkzeug.CNumericUpDown();
            this.label_ClrCmdComb = new System.Windows.Forms.Label();
            this.numericUpDown_ClrCmdComb = new KonfigWerkzeug.CNumericUpDown();
            this.label_ConfId = new System.Windows.Forms.Label();
            this.numericUpDown_ConfId = new KonfigWerkzeug.CNumericUpDown();
            this.checkBox_VolumeCtrl = new System.Windows.Forms.CheckBox();
            this.checkBox_CmdBuf = new System.Windows.Forms.CheckBox();
            this.checkBox_PreemptScd = new System.Windows.Forms.CheckBox();
            this.checkBox_EnableLoad = new System.Windows.Forms.CheckBox();
            this.checkBox_EnableGrouping = new System.Windows.Forms.CheckBox();
            this.dataGridView_Signals = new System.Windows.Forms.DataGridView();
            this.Input = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Mode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SwitchOnLvl = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SwitchOffLvl = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Group = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.panel_Playlist = new System.Windows.Forms.Panel();
            this.button_Open = new System.Windows.Forms.Button();
            this.button_Save = new System.Windows.Forms.Button();
            this.button_CreateMem = new System.Windows.Forms.Button();
            this.progressBar_Flash = new System.Windows.Forms.ProgressBar();
            this.label_Flash = new System.Windows.Forms.Label();
            this.lblWarning = new System.Windows.Forms.Label();
            this.openFileDialog_Cfg = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog_Cfg = new System.Windows.Forms.SaveFileDialog();
            this.groupBox_Device.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_DebounceTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_IgnoreTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_AckComb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ClrCmdComb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ConfId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_Signals)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox_Device
            // 
            this.groupBox_Device.Controls.Add(this.label_TriggerType);
            this.groupBox_Device.Controls.Add(this.comboBox_TriggerType);
            this.groupBox_Device.Controls.Add(this.label_DebounceTime);
            this.groupBox_Device.Controls.Add(this.numericUpDown_DebounceTime);
            this.groupBox_Device.Controls.Add(this.label_IgnoreTime);
            this.groupBox_Device.Controls.Add(this.numericUpDown_IgnoreTime);
            this.groupBox_Device.Controls.Add(this.label_AckComb);
            this.groupBox_Device.Controls.Add(this.numericUpDown_AckComb);
            this.groupBox_Device.Controls.Add(this.label_ClrCmdComb);
            this.groupBox_Device.Controls.Add(this.numericUpDown_ClrCmdComb);
            this.groupBox_Device.Controls.Add(this.label_ConfId);
            this.groupBox_Device.Controls.Add(this.numericUpDown_ConfId);
            this.groupBox_Device.Controls.Add(this.checkBox_VolumeCtrl);
            this.groupBox_Device.Controls.Add(this.checkBox_CmdBuf);
            this.groupBox_Device.Controls.Add(this.checkBox_PreemptScd);
            this.groupBox_Device.Controls.Add(this.checkBox_EnableLoad);
            this.groupBox_Device.Controls.Add(this.checkBox_EnableGrouping);
            this.groupBox_Device.Location = new System.Drawing.Point(12, 12);
            this.groupBox_Device.Name = "groupBox_Device";
            this.groupBox_Device.Size = new System.Drawing.Size(360, 235);
            this.groupBox_Device.TabStop = false;
            this.groupBox_Device.Text = "Device configuration";
            // 
            // label_TriggerType
            // 
            this.label_TriggerType.Location = new System.Drawing.Point(10, 22);
            this.label_TriggerType.Name = "label_TriggerType";
            this.label_TriggerType.Size = new System.Drawing.Size(150, 20);
            this.label_TriggerType.Text = "Trigger type";
            // 
            // comboBox_TriggerType
            // 
            this.comboBox_TriggerType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_TriggerType.Items.AddRange(new object[] {
            "EDGE",
            "LEVEL",
            "PERMANENT"});
            this.comboBox_TriggerType.Location = new System.Drawing.Point(170, 19);
            this.comboBox_TriggerType.Name = "comboBox_TriggerType";
            this.comboBox_TriggerType.Size = new System.Drawing.Size(120, 21);
            this.comboBox_TriggerType.SelectedIndexChanged += new System.EventHandler(this.Config_Changed);
            // 
            // label_DebounceTime
            // 
            this.label_DebounceTime.Location = new System.Drawing.Point(10, 48);
            this.label_DebounceTime.Name = "label_DebounceTime";
            this.label_DebounceTime.Size = new System.Drawing.Size(150, 20);
            this.label_DebounceTime.Text = "Debounce time";
            // 
            // numericUpDown_DebounceTime
            // 
            this.numericUpDown_DebounceTime.Location = new System.Drawing.Point(170, 46);
            this.numericUpDown_DebounceTime.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numericUpDown_DebounceTime.Name = "numericUpDown_DebounceTime";
            this.numericUpDown_DebounceTime.Size = new System.Drawing.Size(120, 20);
            this.numericUpDown_DebounceTime.ValueChanged += new System.EventHandler(this.Config_Changed);
            // 
            // label_IgnoreTime
            // 
            this.label_IgnoreTime.Location = new System.Drawing.Point(10, 74);
            this.label_IgnoreTime.Name = "label_IgnoreTime";
            this.label_IgnoreTime.Size = new System.Drawing.Size(150, 20);
            this.label_IgnoreTime.Text = "Ignore time";
            // 
            // numericUpDown_IgnoreTime
            // 
            this.numericUpDown_IgnoreTime.Location = new System.Drawing.Point(170, 72);
            this.numericUpDown_IgnoreTime.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numericUpDown_IgnoreTime.Name = "numericUpDown_IgnoreTime";
            this.numericUpDown_IgnoreTime.Size = new System.Drawing.Size(120, 20);
            this.numericUpDown_IgnoreTime.ValueChanged += new System.EventHandler(this.Config_Changed);
            // 
            // label_AckComb
            // 
            this.label_AckComb.Location = new System.Drawing.Point(10, 100);
            this.label_AckComb.Name = "label_AckComb";
            this.label_AckComb.Size = new System.Drawing.Size(150, 20);
            this.label_AckComb.Text = "Ack combination";
            // 
            // numericUpDown_AckComb
            // 
            this.numericUpDown_AckComb.Location = new System.Drawing.Point(170, 98);
            this.numericUpDown_AckComb.Maximum = new decimal(new int[] { 63, 0, 0, 0 });
            this.numericUpDown_AckComb.Name = "numericUpDown_AckComb";
            this.numericUpDown_AckComb.Size = new System.Drawing.Size(120, 20);
            this.numericUpDown_AckComb.ValueChanged += new System.EventHandler(this.Config_Changed);
            // 
            // label_ClrCmdComb
            // 
            this.label_ClrCmdComb.Location = new System.Drawing.Point(10, 126);
            this.label_ClrCmdComb.Name = "label_ClrCmdComb";
            this.label_ClrCmdComb.Size = new System.Drawing.Size(150, 20);
            this.label_ClrCmdComb.Text = "Clear command combination";
            // 
            // numericUpDown_ClrCmdComb
            // 
            this.numericUpDown_ClrCmdComb.Location = new System.Drawing.Point(170, 124);
            this.numericUpDown_ClrCmdComb.Maximum = new decimal(new int[] { 63, 0, 0, 0 });
            this.numericUpDown_ClrCmdComb.Name = "numericUpDown_ClrCmdComb";
            this.numericUpDown_ClrCmdComb.Size = new System.Drawing.Size(120, 20);
            this.numericUpDown_ClrCmdComb.ValueChanged += new System.EventHandler(this.Config_Changed);
            // 
            // label_ConfId
            // 
            this.label_ConfId.Location = new System.Drawing.Point(10, 152);
            this.label_ConfId.Name = "label_ConfId";
            this.label_ConfId.Size = new System.Drawing.Size(150, 20);
            this.label_ConfId.Text = "Config ID (hex)";
            // 
            // numericUpDown_ConfId
            // 
            this.numericUpDown_ConfId.Hexadecimal = true;
            this.numericUpDown_ConfId.Location = new System.Drawing.Point(170, 150);
            this.numericUpDown_ConfId.Maximum = new decimal(new int[] { -1, 255, 0, 0 });
            this.numericUpDown_ConfId.Name = "numericUpDown_ConfId";
            this.numericUpDown_ConfId.Size = new System.Drawing.Size(120, 20);
            this.numericUpDown_ConfId.ValueChanged += new System.EventHandler(this.Config_Changed);
            // 
            // checkBox_VolumeCtrl
            // 
            this.checkBox_VolumeCtrl.Location = new System.Drawing.Point(10, 178);
            this.checkBox_VolumeCtrl.Name = "checkBox_VolumeCtrl";
            this.checkBox_VolumeCtrl.Size = new System.Drawing.Size(160, 20);
            this.checkBox_VolumeCtrl.Text = "Volume control";
            this.checkBox_VolumeCtrl.CheckedChanged += new System.EventHandler(this.Config_Changed);
            // 
            // checkBox_CmdBuf
            // 
            this.checkBox_CmdBuf.Location = new System.Drawing.Point(180, 178);
            this.checkBox_CmdBuf.Name = "checkBox_CmdBuf";
            this.checkBox_CmdBuf.Size = new System.Drawing.Size(170, 20);
            this.checkBox_CmdBuf.Text = "Command buffer";
            this.checkBox_CmdBuf.CheckedChanged += new System.EventHandler(this.Config_Changed);
            // 
            // checkBox_PreemptScd
            // 
            this.checkBox_PreemptScd.Location = new System.Drawing.Point(10, 200);
            this.checkBox_PreemptScd.Name = "checkBox_PreemptScd";
            this.checkBox_PreemptScd.Size = new System.Drawing.Size(160, 20);
            this.checkBox_PreemptScd.Text = "Preemptive scheduling";
            this.checkBox_PreemptScd.CheckedChanged += new System.EventHandler(this.Config_Changed);
            // 
            // checkBox_EnableLoad
            // 
            this.checkBox_EnableLoad.Location = new System.Drawing.Point(180, 200);
            this.checkBox_EnableLoad.Name = "checkBox_EnableLoad";
            this.checkBox_EnableLoad.Size = new System.Drawing.Size(170, 20);
            this.checkBox_EnableLoad.Text = "Enable load";
            this.checkBox_EnableLoad.CheckedChanged += new System.EventHandler(this.Config_Changed);
            // 
            // checkBox_EnableGrouping
            // 
            this.checkBox_EnableGrouping.Location = new System.Drawing.Point(384, 12);
            this.checkBox_EnableGrouping.Name = "checkBox_EnableGrouping";
            this.checkBox_EnableGrouping.Size = new System.Drawing.Size(200, 20);
            this.checkBox_EnableGrouping.Text = "Enable grouping";
            this.checkBox_EnableGrouping.CheckedChanged += new System.EventHandler(this.Config_Changed);
            // 
            // dataGridView_Signals
            // 
            this.dataGridView_Signals.AllowUserToAddRows = false;
            this.dataGridView_Signals.AllowUserToDeleteRows = false;
            this.dataGridView_Signals.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Input,
            this.Mode,
            this.SwitchOnLvl,
            this.SwitchOffLvl,
            this.Group});
            this.dataGridView_Signals.Location = new System.Drawing.Point(384, 36);
            this.dataGridView_Signals.Name = "dataGridView_Signals";
            this.dataGridView_Signals.RowHeadersVisible = false;
            this.dataGridView_Signals.Size = new System.Drawing.Size(460, 211);
            this.dataGridView_Signals.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_Signals_CellValueChanged);
            this.dataGridView_Signals.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridView_Signals_CurrentCellDirtyStateChanged);
            this.dataGridView_Signals.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridView_Signals_DataError);
            // 
            // Input
            // 
            this.Input.HeaderText = "Input";
            this.Input.Name = "Input";
            this.Input.ReadOnly = true;
            this.Input.Width = 60;
            // 
            // Mode
            // 
            this.Mode.HeaderText = "Mode";
            this.Mode.Name = "Mode";
            this.Mode.Width = 80;
            // 
            // SwitchOnLvl
            // 
            this.SwitchOnLvl.HeaderText = "Switch on level";
            this.SwitchOnLvl.Name = "SwitchOnLvl";
            this.SwitchOnLvl.Width = 110;
            // 
            // SwitchOffLvl
            // 
            this.SwitchOffLvl.HeaderText = "Switch off level";
            this.SwitchOffLvl.Name = "SwitchOffLvl";
            this.SwitchOffLvl.Width = 110;
            // 
            // Group
            // 
            this.Group.HeaderText = "Group";
            this.Group.Items.AddRange(new object[] {
            "-",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6"});
            this.Group.Name = "Group";
            this.Group.Width = 80;
            // 
            // panel_Playlist
            // 
            this.panel_Playlist.Location = new System.Drawing.Point(12, 253);
            this.panel_Playlist.Name = "panel_Playlist";
            this.panel_Playlist.Size = new System.Drawing.Size(732, 399);
            // 
            // button_Open
            // 
            this.button_Open.Location = new System.Drawing.Point(12, 680);
            this.button_Open.Name = "button_Open";
            this.button_Open.Size = new System.Drawing.Size(120, 25);
            this.button_Open.Text = "Open...";
            this.button_Open.Click += new System.EventHandler(this.button_Open_Click);
            // 
            // button_Save
            // 
            this.button_Save.Location = new System.Drawing.Point(138, 680);
            this.button_Save.Name = "button_Save";
            this.button_Save.Size = new System.Drawing.Size(120, 25);
            this.button_Save.Text = "Save...";
            this.button_Save.Click += new System.EventHandler(this.button_Save_Click);
            // 
            // button_CreateMem
            // 
            this.button_CreateMem.Location = new System.Drawing.Point(264, 680);
            this.button_CreateMem.Name = "button_CreateMem";
            this.button_CreateMem.Size = new System.Drawing.Size(120, 25);
            this.button_CreateMem.Text = "Create mem file...";
            this.button_CreateMem.Click += new System.EventHandler(this.button_CreateMem_Click);
            // 
            // progressBar_Flash
            // 
            this.progressBar_Flash.Location = new System.Drawing.Point(400, 680);
            this.progressBar_Flash.Name = "progressBar_Flash";
            this.progressBar_Flash.Size = new System.Drawing.Size(200, 25);
            // 
            // label_Flash
            // 
            this.label_Flash.Location = new System.Drawing.Point(606, 684);
            this.label_Flash.Name = "label_Flash";
            this.label_Flash.Size = new System.Drawing.Size(240, 20);
            // 
            // lblWarning
            // 
            this.lblWarning.Location = new System.Drawing.Point(12, 656);
            this.lblWarning.Name = "lblWarning";
            this.lblWarning.Size = new System.Drawing.Size(400, 20);
            // 
            // openFileDialog_Cfg
            // 
            this.openFileDialog_Cfg.Filter = "cfg files (*.cfg)|*.cfg|all files (*.*)|*.*";
            // 
            // saveFileDialog_Cfg
            // 
            this.saveFileDialog_Cfg.Filter = "cfg files (*.cfg)|*.cfg";
            // 
            // AudiConfigTool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(856, 716);
            this.Controls.Add(this.groupBox_Device);
            this.Controls.Add(this.checkBox_EnableGrouping);
            this.Controls.Add(this.dataGridView_Signals);
            this.Controls.Add(this.panel_Playlist);
            this.Controls.Add(this.lblWarning);
            this.Controls.Add(this.button_Open);
            this.Controls.Add(this.button_Save);
            this.Controls.Add(this.button_CreateMem);
            this.Controls.Add(this.progressBar_Flash);
            this.Controls.Add(this.label_Flash);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "AudiConfigTool";
            this.Text = "Audio Configuration 2";
            this.groupBox_Device.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_DebounceTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_IgnoreTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_AckComb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ClrCmdComb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ConfId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_Signals)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox_Device;
        private System.Windows.Forms.Label label_TriggerType;
        public System.Windows.Forms.ComboBox comboBox_TriggerType;
        private System.Windows.Forms.Label label_DebounceTime;
        public System.Windows.Forms.NumericUpDown numericUpDown_DebounceTime;
        private System.Windows.Forms.Label label_IgnoreTime;
        public System.Windows.Forms.NumericUpDown numericUpDown_IgnoreTime;
        private System.Windows.Forms.Label label_AckComb;
        public System.Windows.Forms.NumericUpDown numericUpDown_AckComb;
        private System.Windows.Forms.Label label_ClrCmdComb;
        public System.Windows.Forms.NumericUpDown numericUpDown_ClrCmdComb;
        private System.Windows.Forms.Label label_ConfId;
        public System.Windows.Forms.NumericUpDown numericUpDown_ConfId;
        public System.Windows.Forms.CheckBox checkBox_VolumeCtrl;
        public System.Windows.Forms.CheckBox checkBox_CmdBuf;
        public System.Windows.Forms.CheckBox checkBox_PreemptScd;
        public System.Windows.Forms.CheckBox checkBox_EnableLoad;
        public System.Windows.Forms.CheckBox checkBox_EnableGrouping;
        public System.Windows.Forms.DataGridView dataGridView_Signals;
        private System.Windows.Forms.DataGridViewTextBoxColumn Input;
        private System.Windows.Forms.DataGridViewTextBoxColumn Mode;
        private System.Windows.Forms.DataGridViewTextBoxColumn SwitchOnLvl;
        private System.Windows.Forms.DataGridViewTextBoxColumn SwitchOffLvl;
        private System.Windows.Forms.DataGridViewComboBoxColumn Group;
        private System.Windows.Forms.Panel panel_Playlist;
        private System.Windows.Forms.Button button_Open;
        private System.Windows.Forms.Button button_Save;
        private System.Windows.Forms.Button button_CreateMem;
        public System.Windows.Forms.ProgressBar progressBar_Flash;
        private System.Windows.Forms.Label label_Flash;
        public System.Windows.Forms.Label lblWarning;
        private System.Windows.Forms.OpenFileDialog openFileDialog_Cfg;
        private System.Windows.Forms.SaveFileDialog saveFileDialog_Cfg;
    }
}
