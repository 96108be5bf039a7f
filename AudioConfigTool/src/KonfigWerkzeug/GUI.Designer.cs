using System.Windows.Forms;

namespace KonfigWerkzeug {

partial class GUI {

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

            this.MNS_Main = new System.Windows.Forms.MenuStrip();
            this.MNI_File = new System.Windows.Forms.ToolStripMenuItem();
            this.MNI_NewProject = new System.Windows.Forms.ToolStripMenuItem();
            this.MNI_OpenProject = new System.Windows.Forms.ToolStripMenuItem();
            this.MNI_SaveProject = new System.Windows.Forms.ToolStripMenuItem();
            this.MNI_Exit = new System.Windows.Forms.ToolStripMenuItem();
            this.MNI_Tools = new System.Windows.Forms.ToolStripMenuItem();
            this.MNI_AudioConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.MNI_AudioConfig2 = new System.Windows.Forms.ToolStripMenuItem();
            this.MNI_Help = new System.Windows.Forms.ToolStripMenuItem();
            this.MNI_About = new System.Windows.Forms.ToolStripMenuItem();
            this.GRB_Functions = new System.Windows.Forms.GroupBox();
            this.TXB_MemPath = new System.Windows.Forms.TextBox();
            this.BTN_BrowseMem = new System.Windows.Forms.Button();
            this.BTN_Download = new System.Windows.Forms.Button();
            this.BTN_Program = new System.Windows.Forms.Button();
            this.BTN_Test = new System.Windows.Forms.Button();
            this.BTN_Settings = new System.Windows.Forms.Button();
            this.TXB_HexPath = new System.Windows.Forms.TextBox();
            this.BTN_BrowseHex = new System.Windows.Forms.Button();
            this.BTN_Flash = new System.Windows.Forms.Button();
            this.BTN_Restore = new System.Windows.Forms.Button();
            this.GRB_MemFile = new System.Windows.Forms.GroupBox();
            this.BTN_Playlist = new System.Windows.Forms.Button();
            this.LBL_SampleRate = new System.Windows.Forms.Label();
            this.CMB_SampleRate = new System.Windows.Forms.ComboBox();
            this.LBL_Compression = new System.Windows.Forms.Label();
            this.CMB_Compression = new System.Windows.Forms.ComboBox();
            this.BTN_CreateMem = new System.Windows.Forms.Button();
            this.GRB_Info = new System.Windows.Forms.GroupBox();
            this.LBL_MemFile = new System.Windows.Forms.Label();
            this.LBL_MemFileValue = new System.Windows.Forms.Label();
            this.LBL_MemSize = new System.Windows.Forms.Label();
            this.LBL_MemSizeValue = new System.Windows.Forms.Label();
            this.LBL_SpiClock = new System.Windows.Forms.Label();
            this.LBL_SpiClockValue = new System.Windows.Forms.Label();
            this.LBL_Firmware = new System.Windows.Forms.Label();
            this.LBL_FirmwareValue = new System.Windows.Forms.Label();
            this.TXB_Status = new System.Windows.Forms.TextBox();
            this.PRB_Progress = new System.Windows.Forms.ProgressBar();
            this.LBL_Pct = new System.Windows.Forms.Label();
            this.LBL_Wait = new System.Windows.Forms.Label();
            this.STS_Status = new System.Windows.Forms.StatusStrip();
            this.TSL_Left = new System.Windows.Forms.ToolStripStatusLabel();
            this.TSL_Right = new System.Windows.Forms.ToolStripStatusLabel();
            this.MNS_Main.SuspendLayout();
            this.GRB_Functions.SuspendLayout();
            this.GRB_MemFile.SuspendLayout();
            this.GRB_Info.SuspendLayout();
            this.STS_Status.SuspendLayout();
            this.SuspendLayout();
            //
            //MNS_Main
            //
            this.MNS_Main.Items.AddRange(new ToolStripItem[] {this.MNI_File, this.MNI_Tools, this.MNI_Help});
            this.MNS_Main.Location = new System.Drawing.Point(0, 0);
            this.MNS_Main.Name = "MNS_Main";
            this.MNS_Main.Size = new System.Drawing.Size(760, 24);
            this.MNS_Main.TabIndex = 0;
            //
            //MNI_File
            //
            this.MNI_File.DropDownItems.AddRange(new ToolStripItem[] {this.MNI_NewProject, this.MNI_OpenProject, this.MNI_SaveProject, this.MNI_Exit});
            this.MNI_File.Name = "MNI_File";
            this.MNI_File.Text = "File";
            this.MNI_NewProject.Name = "MNI_NewProject";
            this.MNI_NewProject.Text = "New project";
            this.MNI_NewProject.Click += new System.EventHandler(this.MNI_NewProject_Click);
            this.MNI_OpenProject.Name = "MNI_OpenProject";
            this.MNI_OpenProject.Text = "Open project ...";
            this.MNI_OpenProject.Click += new System.EventHandler(this.MNI_OpenProject_Click);
            this.MNI_SaveProject.Name = "MNI_SaveProject";
            this.MNI_SaveProject.Text = "Save project ...";
            this.MNI_SaveProject.Click += new System.EventHandler(this.MNI_SaveProject_Click);
            this.MNI_Exit.Name = "MNI_Exit";
            this.MNI_Exit.Text = "Exit";
            this.MNI_Exit.Click += new System.EventHandler(this.MNI_Exit_Click);
            //
            //MNI_Tools
            //
            this.MNI_Tools.DropDownItems.AddRange(new ToolStripItem[] {this.MNI_AudioConfig, this.MNI_AudioConfig2});
            this.MNI_Tools.Name = "MNI_Tools";
            this.MNI_Tools.Text = "Audio configuration";
            this.MNI_AudioConfig.Name = "MNI_AudioConfig";
            this.MNI_AudioConfig.Text = "Audio configuration ...";
            this.MNI_AudioConfig.Click += new System.EventHandler(this.MNI_AudioConfig_Click);
            this.MNI_AudioConfig2.Name = "MNI_AudioConfig2";
            this.MNI_AudioConfig2.Text = "Audio configuration 2 ...";
            this.MNI_AudioConfig2.Click += new System.EventHandler(this.MNI_AudioConfig2_Click);
            //
            //MNI_Help
            //
            this.MNI_Help.DropDownItems.AddRange(new ToolStripItem[] {this.MNI_About});
            this.MNI_Help.Name = "MNI_Help";
            this.MNI_Help.Text = "Help";
            this.MNI_About.Name = "MNI_About";
            this.MNI_About.Text = "About";
            this.MNI_About.Click += new System.EventHandler(this.MNI_About_Click);
            //
            //GRB_Functions
            //
            this.GRB_Functions.Controls.Add(this.TXB_MemPath);
            this.GRB_Functions.Controls.Add(this.BTN_BrowseMem);
            this.GRB_Functions.Controls.Add(this.BTN_Download);
            this.GRB_Functions.Controls.Add(this.BTN_Program);
            this.GRB_Functions.Controls.Add(this.BTN_Test);
            this.GRB_Functions.Controls.Add(this.BTN_Settings);
            this.GRB_Functions.Controls.Add(this.TXB_HexPath);
            this.GRB_Functions.Controls.Add(this.BTN_BrowseHex);
            this.GRB_Functions.Controls.Add(this.BTN_Flash);
            this.GRB_Functions.Controls.Add(this.BTN_Restore);
            this.GRB_Functions.Location = new System.Drawing.Point(10, 30);
            this.GRB_Functions.Name = "GRB_Functions";
            this.GRB_Functions.Size = new System.Drawing.Size(450, 170);
            this.GRB_Functions.TabIndex = 1;
            this.GRB_Functions.TabStop = false;
            this.GRB_Functions.Text = "Programming adapter";
            this.TXB_MemPath.Location = new System.Drawing.Point(10, 20);
            this.TXB_MemPath.Name = "TXB_MemPath";
            this.TXB_MemPath.Size = new System.Drawing.Size(270, 20);
            this.BTN_BrowseMem.Location = new System.Drawing.Point(285, 18);
            this.BTN_BrowseMem.Name = "BTN_BrowseMem";
            this.BTN_BrowseMem.Size = new System.Drawing.Size(30, 23);
            this.BTN_BrowseMem.Text = "...";
            this.BTN_BrowseMem.Click += new System.EventHandler(this.BTN_Browse_Click);
            this.BTN_Download.Location = new System.Drawing.Point(320, 18);
            this.BTN_Download.Name = "BTN_Download";
            this.BTN_Download.Size = new System.Drawing.Size(120, 23);
            this.BTN_Download.Text = "Download mem file";
            this.BTN_Download.Click += new System.EventHandler(this.BTN_Download_Click);
            this.BTN_Program.Location = new System.Drawing.Point(10, 55);
            this.BTN_Program.Name = "BTN_Program";
            this.BTN_Program.Size = new System.Drawing.Size(140, 23);
            this.BTN_Program.Text = "Program voice recorder";
            this.BTN_Program.Click += new System.EventHandler(this.BTN_Program_Click);
            this.BTN_Test.Location = new System.Drawing.Point(155, 55);
            this.BTN_Test.Name = "BTN_Test";
            this.BTN_Test.Size = new System.Drawing.Size(140, 23);
            this.BTN_Test.Text = "Device test";
            this.BTN_Test.Click += new System.EventHandler(this.BTN_Test_Click);
            this.BTN_Settings.Location = new System.Drawing.Point(300, 55);
            this.BTN_Settings.Name = "BTN_Settings";
            this.BTN_Settings.Size = new System.Drawing.Size(140, 23);
            this.BTN_Settings.Text = "Settings ...";
            this.BTN_Settings.Click += new System.EventHandler(this.BTN_Settings_Click);
            this.TXB_HexPath.Location = new System.Drawing.Point(10, 100);
            this.TXB_HexPath.Name = "TXB_HexPath";
            this.TXB_HexPath.Size = new System.Drawing.Size(270, 20);
            this.BTN_BrowseHex.Location = new System.Drawing.Point(285, 98);
            this.BTN_BrowseHex.Name = "BTN_BrowseHex";
            this.BTN_BrowseHex.Size = new System.Drawing.Size(30, 23);
            this.BTN_BrowseHex.Text = "...";
            this.BTN_BrowseHex.Click += new System.EventHandler(this.BTN_Browse_Click);
            this.BTN_Flash.Location = new System.Drawing.Point(320, 98);
            this.BTN_Flash.Name = "BTN_Flash";
            this.BTN_Flash.Size = new System.Drawing.Size(120, 23);
            this.BTN_Flash.Text = "Flash firmware";
            this.BTN_Flash.Click += new System.EventHandler(this.BTN_Flash_Click);
            this.BTN_Restore.Location = new System.Drawing.Point(320, 130);
            this.BTN_Restore.Name = "BTN_Restore";
            this.BTN_Restore.Size = new System.Drawing.Size(120, 23);
            this.BTN_Restore.Text = "Restore firmware";
            this.BTN_Restore.Click += new System.EventHandler(this.BTN_Flash_Click);
            //
            //GRB_MemFile
            //
            this.GRB_MemFile.Controls.Add(this.BTN_Playlist);
            this.GRB_MemFile.Controls.Add(this.LBL_SampleRate);
            this.GRB_MemFile.Controls.Add(this.CMB_SampleRate);
            this.GRB_MemFile.Controls.Add(this.LBL_Compression);
            this.GRB_MemFile.Controls.Add(this.CMB_Compression);
            this.GRB_MemFile.Controls.Add(this.BTN_CreateMem);
            this.GRB_MemFile.Location = new System.Drawing.Point(10, 205);
            this.GRB_MemFile.Name = "GRB_MemFile";
            this.GRB_MemFile.Size = new System.Drawing.Size(450, 85);
            this.GRB_MemFile.TabIndex = 2;
            this.GRB_MemFile.TabStop = false;
            this.GRB_MemFile.Text = "Mem file";
            this.BTN_Playlist.Location = new System.Drawing.Point(10, 20);
            this.BTN_Playlist.Name = "BTN_Playlist";
            this.BTN_Playlist.Size = new System.Drawing.Size(140, 23);
            this.BTN_Playlist.Text = "Playlist ...";
            this.BTN_Playlist.Click += new System.EventHandler(this.BTN_Playlist_Click);
            this.LBL_SampleRate.Location = new System.Drawing.Point(160, 24);
            this.LBL_SampleRate.Name = "LBL_SampleRate";
            this.LBL_SampleRate.Size = new System.Drawing.Size(80, 15);
            this.LBL_SampleRate.Text = "Sample rate";
            this.CMB_SampleRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CMB_SampleRate.Items.AddRange(new object[] {"8000", "12000", "16000", "24000", "32000"});
            this.CMB_SampleRate.Location = new System.Drawing.Point(245, 20);
            this.CMB_SampleRate.Name = "CMB_SampleRate";
            this.CMB_SampleRate.Size = new System.Drawing.Size(195, 21);
            this.LBL_Compression.Location = new System.Drawing.Point(160, 54);
            this.LBL_Compression.Name = "LBL_Compression";
            this.LBL_Compression.Size = new System.Drawing.Size(80, 15);
            this.LBL_Compression.Text = "Compression";
            this.CMB_Compression.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CMB_Compression.Items.AddRange(new object[] {"ADPCM2", "ADPCM3", "ADPCM4", "ADPCM5", "ULAW6", "ULAW7", "ULAW8", "DULAW6", "DULAW7", "DULAW8"});
            this.CMB_Compression.Location = new System.Drawing.Point(245, 50);
            this.CMB_Compression.Name = "CMB_Compression";
            this.CMB_Compression.Size = new System.Drawing.Size(195, 21);
            this.BTN_CreateMem.Location = new System.Drawing.Point(10, 50);
            this.BTN_CreateMem.Name = "BTN_CreateMem";
            this.BTN_CreateMem.Size = new System.Drawing.Size(140, 23);
            this.BTN_CreateMem.Text = "Create mem file ...";
            this.BTN_CreateMem.Click += new System.EventHandler(this.BTN_CreateMem_Click);
            //
            //GRB_Info
            //
            this.GRB_Info.Controls.Add(this.LBL_MemFile);
            this.GRB_Info.Controls.Add(this.LBL_MemFileValue);
            this.GRB_Info.Controls.Add(this.LBL_MemSize);
            this.GRB_Info.Controls.Add(this.LBL_MemSizeValue);
            this.GRB_Info.Controls.Add(this.LBL_SpiClock);
            this.GRB_Info.Controls.Add(this.LBL_SpiClockValue);
            this.GRB_Info.Controls.Add(this.LBL_Firmware);
            this.GRB_Info.Controls.Add(this.LBL_FirmwareValue);
            this.GRB_Info.Location = new System.Drawing.Point(470, 30);
            this.GRB_Info.Name = "GRB_Info";
            this.GRB_Info.Size = new System.Drawing.Size(280, 120);
            this.GRB_Info.TabIndex = 3;
            this.GRB_Info.TabStop = false;
            this.GRB_Info.Text = "Device info";
            this.LBL_MemFile.Location = new System.Drawing.Point(10, 22);
            this.LBL_MemFile.Size = new System.Drawing.Size(90, 15);
            this.LBL_MemFile.Text = "Mem file:";
            this.LBL_MemFileValue.Location = new System.Drawing.Point(100, 22);
            this.LBL_MemFileValue.Name = "LBL_MemFileValue";
            this.LBL_MemFileValue.Size = new System.Drawing.Size(170, 15);
            this.LBL_MemSize.Location = new System.Drawing.Point(10, 45);
            this.LBL_MemSize.Size = new System.Drawing.Size(90, 15);
            this.LBL_MemSize.Text = "Size:";
            this.LBL_MemSizeValue.Location = new System.Drawing.Point(100, 45);
            this.LBL_MemSizeValue.Name = "LBL_MemSizeValue";
            this.LBL_MemSizeValue.Size = new System.Drawing.Size(170, 15);
            this.LBL_SpiClock.Location = new System.Drawing.Point(10, 68);
            this.LBL_SpiClock.Size = new System.Drawing.Size(90, 15);
            this.LBL_SpiClock.Text = "SPI clock:";
            this.LBL_SpiClockValue.Location = new System.Drawing.Point(100, 68);
            this.LBL_SpiClockValue.Name = "LBL_SpiClockValue";
            this.LBL_SpiClockValue.Size = new System.Drawing.Size(170, 15);
            this.LBL_Firmware.Location = new System.Drawing.Point(10, 91);
            this.LBL_Firmware.Size = new System.Drawing.Size(90, 15);
            this.LBL_Firmware.Text = "Firmware:";
            this.LBL_FirmwareValue.Location = new System.Drawing.Point(100, 91);
            this.LBL_FirmwareValue.Name = "LBL_FirmwareValue";
            this.LBL_FirmwareValue.Size = new System.Drawing.Size(170, 15);
            //
            //TXB_Status
            //
            this.TXB_Status.Anchor = (AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            this.TXB_Status.Location = new System.Drawing.Point(10, 300);
            this.TXB_Status.Multiline = true;
            this.TXB_Status.Name = "TXB_Status";
            this.TXB_Status.ReadOnly = true;
            this.TXB_Status.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.TXB_Status.Size = new System.Drawing.Size(740, 230);
            this.TXB_Status.TabIndex = 4;
            //
            //PRB_Progress
            //
            this.PRB_Progress.Location = new System.Drawing.Point(470, 165);
            this.PRB_Progress.Name = "PRB_Progress";
            this.PRB_Progress.Size = new System.Drawing.Size(280, 23);
            this.PRB_Progress.Visible = false;
            //
            //LBL_Pct
            //
            this.LBL_Pct.Location = new System.Drawing.Point(470, 195);
            this.LBL_Pct.Name = "LBL_Pct";
            this.LBL_Pct.Size = new System.Drawing.Size(280, 30);
            //
            //LBL_Wait
            //
            this.LBL_Wait.Image = AudioConfigTool.Properties.Resources.wait30trans;
            this.LBL_Wait.Location = new System.Drawing.Point(595, 230);
            this.LBL_Wait.Name = "LBL_Wait";
            this.LBL_Wait.Size = new System.Drawing.Size(30, 30);
            this.LBL_Wait.Visible = false;
            //
            //STS_Status
            //
            this.STS_Status.Items.AddRange(new ToolStripItem[] {this.TSL_Left, this.TSL_Right});
            this.STS_Status.Name = "STS_Status";
            this.TSL_Left.Name = "TSL_Left";
            this.TSL_Left.Size = new System.Drawing.Size(120, 17);
            this.TSL_Right.Name = "TSL_Right";
            this.TSL_Right.Spring = true;
            this.TSL_Right.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            //GUI
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(760, 560);
            this.Controls.Add(this.GRB_Functions);
            this.Controls.Add(this.GRB_MemFile);
            this.Controls.Add(this.GRB_Info);
            this.Controls.Add(this.TXB_Status);
            this.Controls.Add(this.PRB_Progress);
            this.Controls.Add(this.LBL_Pct);
            this.Controls.Add(this.LBL_Wait);
            this.Controls.Add(this.STS_Status);
            this.Controls.Add(this.MNS_Main);
            this.MainMenuStrip = this.MNS_Main;
            this.Name = "GUI";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Rensara Configtool";
            this.Load += new System.EventHandler(this.GUI_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GUI_FormClosing);
            this.MNS_Main.ResumeLayout(false);
            this.MNS_Main.PerformLayout();
            this.GRB_Functions.ResumeLayout(false);
            this.GRB_Functions.PerformLayout();
            this.GRB_MemFile.ResumeLayout(false);
            this.GRB_Info.ResumeLayout(false);
            this.STS_Status.ResumeLayout(false);
            this.STS_Status.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    private System.Windows.Forms.MenuStrip MNS_Main;
    private System.Windows.Forms.ToolStripMenuItem MNI_File;
    private System.Windows.Forms.ToolStripMenuItem MNI_NewProject;
    private System.Windows.Forms.ToolStripMenuItem MNI_OpenProject;
    private System.Windows.Forms.ToolStripMenuItem MNI_SaveProject;
    private System.Windows.Forms.ToolStripMenuItem MNI_Exit;
    private System.Windows.Forms.ToolStripMenuItem MNI_Tools;
    private System.Windows.Forms.ToolStripMenuItem MNI_AudioConfig;
    private System.Windows.Forms.ToolStripMenuItem MNI_AudioConfig2;
    private System.Windows.Forms.ToolStripMenuItem MNI_Help;
    private System.Windows.Forms.ToolStripMenuItem MNI_About;
    private System.Windows.Forms.GroupBox GRB_Functions;
    public System.Windows.Forms.TextBox TXB_MemPath;
    private System.Windows.Forms.Button BTN_BrowseMem;
    private System.Windows.Forms.Button BTN_Download;
    private System.Windows.Forms.Button BTN_Program;
    private System.Windows.Forms.Button BTN_Test;
    private System.Windows.Forms.Button BTN_Settings;
    public System.Windows.Forms.TextBox TXB_HexPath;
    private System.Windows.Forms.Button BTN_BrowseHex;
    private System.Windows.Forms.Button BTN_Flash;
    private System.Windows.Forms.Button BTN_Restore;
    private System.Windows.Forms.GroupBox GRB_MemFile;
    private System.Windows.Forms.Button BTN_Playlist;
    private System.Windows.Forms.Label LBL_SampleRate;
    public System.Windows.Forms.ComboBox CMB_SampleRate;
    private System.Windows.Forms.Label LBL_Compression;
    public System.Windows.Forms.ComboBox CMB_Compression;
    private System.Windows.Forms.Button BTN_CreateMem;
    private System.Windows.Forms.GroupBox GRB_Info;
    private System.Windows.Forms.Label LBL_MemFile;
    public System.Windows.Forms.Label LBL_MemFileValue;
    private System.Windows.Forms.Label LBL_MemSize;
    public System.Windows.Forms.Label LBL_MemSizeValue;
    private System.Windows.Forms.Label LBL_SpiClock;
    public System.Windows.Forms.Label LBL_SpiClockValue;
    private System.Windows.Forms.Label LBL_Firmware;
    public System.Windows.Forms.Label LBL_FirmwareValue;
    public System.Windows.Forms.TextBox TXB_Status;
    public System.Windows.Forms.ProgressBar PRB_Progress;
    public System.Windows.Forms.Label LBL_Pct;
    public System.Windows.Forms.Label LBL_Wait;
    private System.Windows.Forms.StatusStrip STS_Status;
    public System.Windows.Forms.ToolStripStatusLabel TSL_Left;
    public System.Windows.Forms.ToolStripStatusLabel TSL_Right;
}

}
