/*
 * Main window that connects the UI to the adapter worker classes. Functions, Messages, MEMFile,
 * USBManager, ISPWrapper and Display all report through one AccessForm handler, which moves each
 * call onto the window's thread and dispatches it by action name. The buttons pass file paths to
 * the Functions instance. The window also holds the current project (playlist, reserved memory and
 * voice macro lists) and hands it to RWFile to read and write project files and to MEMFile to
 * build mem files. The order is: the constructor publishes F_GUI and subscribes the events, Load
 * creates Functions and a new project, and confirmed closing stops the USB thread.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace KonfigWerkzeug
{
    /// <summary>
    /// The main window. It shows the connection state of the programming adapter, its device
    /// information and the status box, and starts the adapter functions, the mem file creation and
    /// the audio configuration windows.
    /// </summary>
    internal partial class GUI : Form
    {
        /// <summary>
        /// The open main window, read by Functions, MEMFile, USBManager and DialogPlaylist.
        /// </summary>
        public static GUI F_GUI;
        /// <summary>
        /// Replaced by a new dialog on every Settings click; null until the first click.
        /// </summary>
        public DialogSettings F_SETTINGS;
        public DialogPlaylist F_PLAYLIST;
        private DialogAbout F_ABOUT;
        /// <summary>
        /// Created in GUI_Load, so it is null until the window has loaded; every adapter button
        /// handler calls through it.
        /// </summary>
        public Functions functions;

        /// <summary>
        /// Folder of the last added wav files; kept between runs in WavPathFile.
        /// </summary>
        public string wav_path_setting = "";
        /// <summary>
        /// Static and placed in the executable's base directory, so every run reads and writes the
        /// same file.
        /// </summary>
        private static string WavPathFile = AppDomain.CurrentDomain.BaseDirectory + "wav_path_setting.txt";

        // Reserved memory and voice macro lists of the current project.
        private string[] ReservedMemoryList = new string[0];
        /// <summary>
        /// Both start empty, are filled by NewProject on load, are replaced by OpenProject, and are
        /// passed unchanged to SaveProject and MEMFile.CreateMemFile.
        /// </summary>
        private string[] VoiceMacroList = new string[0];

        public GUI()
        {
            // Set before InitializeComponent and before the dialogs are built, so DialogPlaylist
            // and early event handlers can already reach the window through F_GUI.
            F_GUI = this;
            InitializeComponent();
            // One playlist dialog for the window's lifetime: BTN_Playlist only shows it, and
            // SetPlaylist writes into it.
            F_PLAYLIST = new DialogPlaylist();
            F_ABOUT = new DialogAbout();
            // Selecting the first entries gives CMB_SampleRate a parseable Text before any project
            // is opened, which CreateMemFile relies on.
            CMB_SampleRate.SelectedIndex = 0;
            CMB_Compression.SelectedIndex = 0;

            // Every worker thread reports to the window through these events.
            Functions.AccessForm += AccessForm;
            // The events are static, so the same handler is attached to each worker class.
            Messages.AccessForm += AccessForm;
            MEMFile.AccessForm += AccessForm;
            USBManager.AccessForm += AccessForm;
            ISPWrapper.AccessForm += AccessForm;
            Display.AccessForm += AccessForm;
            // The subscriptions are removed on dispose because static events would otherwise keep
            // this form alive and call AccessForm on a disposed control.
            Disposed += delegate
            {
                Functions.AccessForm -= AccessForm;
                Messages.AccessForm -= AccessForm;
                MEMFile.AccessForm -= AccessForm;
                USBManager.AccessForm -= AccessForm;
                ISPWrapper.AccessForm -= AccessForm;
                Display.AccessForm -= AccessForm;
            };
        }

        /// <summary>
        /// Starts the adapter functions and with them the connection monitor.
        /// </summary>
        private void GUI_Load(object sender, EventArgs e)
        {
            // NewProject runs after Functions exists, so the default RM/VM lists are loaded once
            // the adapter side is set up.
            functions = new Functions(false);
            NewProject();
        }

        private void GUI_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling here keeps the window open and leaves USB monitoring running.
            if (Messages.YesNoDialog(Messages.ReallyExit) == DialogResult.No)
            {
                e.Cancel = true;
                return;
            }
            // Reached only after the user confirms the exit.
            Functions.Usb.ThreadTerminate();
        }

        #region AccessForm
        /// <summary>
        /// Runs the actions that Functions, Messages, MEMFile, USBManager, ISPWrapper and Display
        /// send, on the window's thread: Args[0] names the action, the others are its values.
        /// </summary>
        public void AccessForm(object[] Args)
        {
            // BeginInvoke does not wait, so worker threads keep running. Args is wrapped in a new
            // array so that it arrives as the single parameter instead of being spread across
            // params.
            if (InvokeRequired)
            {
                BeginInvoke(new Action<object[]>(AccessForm), new object[] { Args });
                return;
            }
            // Unknown action names do nothing. Values of the wrong type make the casts throw.
            switch ((string)Args[0])
            {
                case "UpdateStatusBox":
                    TXB_Status.AppendText((string)Args[1]);
                    break;
                case "UpdateConnectionStatus":
                    // Args[1] selects the label: STR_DISP_STATUS2 goes to the left one, any other
                    // value to the right one. Only the left status drives ConnectionChanged.
                    ToolStripStatusLabel label = ((string)Args[1] == Constants.STR_DISP_STATUS2) ? TSL_Left : TSL_Right;
                    label.Text = (string)Args[2];
                    label.ForeColor = (Color)Args[3];
                    if ((string)Args[1] == Constants.STR_DISP_STATUS2)
                    {
                        ConnectionChanged((string)Args[2]);
                    }
                    break;
                case "UpdateFunctionCtrl":
                    // The same flag enables both groups. DisableGUI below is its inverse and also
                    // covers the menu.
                    GRB_Functions.Enabled = (bool)Args[1];
                    GRB_MemFile.Enabled = (bool)Args[1];
                    break;
                case "EnableProgBar":
                    // A shown or hidden bar always restarts at Minimum with an empty percentage.
                    PRB_Progress.Value = PRB_Progress.Minimum;
                    PRB_Progress.Visible = (bool)Args[1];
                    LBL_Pct.Text = "";
                    break;
                case "UpdateProgressBarValues":
                    PRB_Progress.Minimum = (int)Args[1];
                    PRB_Progress.Maximum = (int)Args[2];
                    PRB_Progress.Step = (int)Args[3];
                    // The new range starts empty. With Minimum 0, Maximum 10 and Step 1, ten
                    // UpdateProgressBarSteps fill it.
                    PRB_Progress.Value = PRB_Progress.Minimum;
                    break;
                case "UpdateProgressBarSteps":
                    // PerformStep adds Step and stops at Maximum.
                    PRB_Progress.PerformStep();
                    ShowProgress((string)Args[1], (Color)Args[2]);
                    break;
                case "UpdateProgressBarEnd":
                    // Forces a full bar even when fewer steps arrived than the range allows.
                    PRB_Progress.Value = PRB_Progress.Maximum;
                    ShowProgress((string)Args[1], (Color)Args[2]);
                    break;
                case "EnableWaitLbl":
                    LBL_Wait.Visible = (bool)Args[1];
                    break;
                case "UpdateProgrammInfo":
                    LBL_MemFileValue.Text = (string)Args[1];
                    LBL_MemSizeValue.Text = (string)Args[2];
                    LBL_SpiClockValue.Text = (string)Args[3];
                    LBL_FirmwareValue.Text = (string)Args[4];
                    break;
                case "DisableGUI":
                    // Args[1] true disables; false re-enables the menu and both groups.
                    MNS_Main.Enabled = !(bool)Args[1];
                    GRB_Functions.Enabled = !(bool)Args[1];
                    GRB_MemFile.Enabled = !(bool)Args[1];
                    break;
            }
        }

        /// <summary>
        /// Shows the percentage of the progress bar, or the given text in its colour.
        /// </summary>
        private void ShowProgress(string Text, Color TextColor)
        {
            int range = PRB_Progress.Maximum - PRB_Progress.Minimum;
            LBL_Pct.ForeColor = TextColor;
            // A non-empty Text is shown trimmed. Otherwise the percentage is computed with integer
            // division: Minimum 0, Maximum 200, Value 50 gives 50*100/200 = "25%". A zero range
            // shows "100%".
            LBL_Pct.Text = (Text != "") ? Text.Trim() : ((range > 0) ? ((PRB_Progress.Value - PRB_Progress.Minimum) * 100 / range) : 100) + "%";
        }

        /// <summary>
        /// Reads the device information when the adapter is connected and clears it when it is
        /// gone.
        /// </summary>
        private void ConnectionChanged(string Status)
        {
            // Status values other than connected or disconnected change nothing.
            if (Status == Constants.STR_CONNECTED)
            {
                // Runs off the UI thread so reading device information does not block the window.
                // HoldMonitoringWaiter comes before UpdateInfo and ContinueMonitoring after it,
                // bracketing the read.
                new Thread(delegate ()
                {
                    Functions.Usb.HoldMonitoringWaiter();
                    Messages.Output(false, Messages.MSG_LOAD_DEVICE_INF, "");
                    Functions.Usb.UpdateInfo("");
                    Functions.Usb.ContinueMonitoring();
                }).Start();
            }
            else if (Status == Constants.STR_DISCONNECTED && Functions.Usb != null)
            {
                // This branch runs directly on the UI thread and only when Functions.Usb exists.
                Functions.Usb.UpdateInfo("clean");
            }
        }
        #endregion

        #region Adapter functions
        /// <summary>
        /// Puts the chosen mem file or firmware file into the text box beside the button.
        /// </summary>
        private void BTN_Browse_Click(object sender, EventArgs e)
        {
            // Shared by both browse buttons. The sender picks the filter and the target box, and
            // the firmware path accepts hex or bin files.
            bool mem = (sender == BTN_BrowseMem);
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = mem ? "mem files (*.mem)|*.mem" : "hex files (*.hex)|*.hex|bin files (*.bin)|*.bin";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                (mem ? TXB_MemPath : TXB_HexPath).Text = openFileDialog.FileName;
            }
        }

        private void BTN_Download_Click(object sender, EventArgs e)
        {
            // Only an empty path is rejected here. Whether the file exists is not checked.
            if (TXB_MemPath.Text == "")
            {
                Messages.InfoDialog(Messages.DownloadMemPath);
                return;
            }
            functions.Call_DownloadMemFile(TXB_MemPath.Text);
        }

        private void BTN_Program_Click(object sender, EventArgs e)
        {
            functions.Call_ProgrammeVoiceCorder();
        }

        private void BTN_Test_Click(object sender, EventArgs e)
        {
            functions.Call_DeviceTest();
        }

        /// <summary>
        /// The settings dialog is not modal: Call_SendDeviceSettings hides it, which under Mono
        /// does not end a modal dialog.
        /// </summary>
        private void BTN_Settings_Click(object sender, EventArgs e)
        {
            // A new instance on every click, owned by this window.
            F_SETTINGS = new DialogSettings();
            F_SETTINGS.Show(this);
        }

        private void BTN_Flash_Click(object sender, EventArgs e)
        {
            if (TXB_HexPath.Text == "")
            {
                // The restore button shares this handler. Its identity picks the message and the
                // flag passed as the second argument.
                Messages.InfoDialog(sender == BTN_Restore ? Messages.RestoreHexPath : Messages.FlashHexPath);
                return;
            }
            functions.Call_FlashFirmware(TXB_HexPath.Text, sender == BTN_Restore);
        }
        #endregion

        #region Project and mem file
        private void MNI_NewProject_Click(object sender, EventArgs e)
        {
            NewProject();
        }

        /// <summary>
        /// An empty playlist with the default reserved memory and voice macro lists.
        /// </summary>
        private void NewProject()
        {
            // The text is split on CRLF or LF and empty lines are dropped. Only lines starting
            // with RM or VM are kept, and each keeps the text between its first and second '='.
            // For example "RM_1 = abc" becomes "abc". A kept line without '=' throws
            // IndexOutOfRangeException.
            string[] lines = RWFile.GetRMVMDefaultConfigurationContent().Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            ReservedMemoryList = Array.FindAll(lines, l => l.StartsWith("RM"));
            VoiceMacroList = Array.FindAll(lines, l => l.StartsWith("VM"));
            for (int i = 0; i < ReservedMemoryList.Length; i++)
                ReservedMemoryList[i] = ReservedMemoryList[i].Split('=')[1].Trim();
            for (int i = 0; i < VoiceMacroList.Length; i++)
                VoiceMacroList[i] = VoiceMacroList[i].Split('=')[1].Trim();
            // Zero rows, but still two columns, matching the layout SetPlaylist and SaveProject
            // expect.
            SetPlaylist(new string[0, 2]);
        }

        /// <summary>
        /// Column 0 of each row becomes the list item and column 1 its sub-item. The array itself
        /// is stored, not copied.
        /// </summary>
        private void SetPlaylist(string[,] WavFileList)
        {
            F_PLAYLIST.WavFileList = WavFileList;
            F_PLAYLIST.LIV_Playlist.Items.Clear();
            for (int i = 0; i < WavFileList.GetLength(0); i++)
            {
                F_PLAYLIST.LIV_Playlist.Items.Add(WavFileList[i, 0]).SubItems.Add(WavFileList[i, 1]);
            }
        }

        public void OpenProject(string ProjectFile)
        {
            RWFile.ProjectValues PV = RWFile.GetProjectValues(ProjectFile);
            // A null list ends the method, leaving the current project untouched.
            if (PV.WavFileList == null)
            {
                return;
            }
            SetPlaylist(PV.WavFileList);
            // Set through Text, so a rate missing from the list still shows and is parsed later by
            // CreateMemFile.
            CMB_SampleRate.Text = PV.SampleRate.ToString();
            CMB_Compression.SelectedIndex = PV.CompType;
            ReservedMemoryList = PV.ReservedMemoryList;
            VoiceMacroList = PV.VoiceMacroList;
        }

        public void SaveProject(string ProjectFile)
        {
            string WavFiles = "", ReservedMemories = "", VoiceMacros = "";
            // Numbering starts at 1, and both columns are joined with no separator. A row ("a",
            // "b") gives "WAV_1=ab".
            for (int i = 0; i < F_PLAYLIST.WavFileList.GetLength(0); i++)
                WavFiles += "WAV_" + (i + 1) + "=" + F_PLAYLIST.WavFileList[i, 0] + F_PLAYLIST.WavFileList[i, 1] + Messages.NewLine;
            for (int i = 0; i < ReservedMemoryList.Length; i++)
                ReservedMemories += "RM_" + (i + 1) + "=" + ReservedMemoryList[i] + Messages.NewLine;
            for (int i = 0; i < VoiceMacroList.Length; i++)
                VoiceMacros += "VM_" + (i + 1) + "=" + VoiceMacroList[i] + Messages.NewLine;
            // Compression is stored as its index, which OpenProject writes back to SelectedIndex.
            RWFile.WriteProjectFile(ProjectFile, CMB_SampleRate.Text, CMB_Compression.SelectedIndex.ToString(), WavFiles, ReservedMemories, VoiceMacros);
        }

        private void MNI_OpenProject_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "project files (*.prf)|*.prf";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                OpenProject(openFileDialog.FileName);
            }
        }

        private void MNI_SaveProject_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "project files (*.prf)|*.prf";
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                SaveProject(saveFileDialog.FileName);
            }
        }

        private void BTN_Playlist_Click(object sender, EventArgs e)
        {
            F_PLAYLIST.Show();
        }

        private void BTN_CreateMem_Click(object sender, EventArgs e)
        {
            // An empty playlist stops before the save dialog opens.
            if (F_PLAYLIST.WavFileList.GetLength(0) == 0)
            {
                Messages.Output(false, Messages.NoWavFilesSelected, "Error");
                return;
            }
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "mem files (*.mem)|*.mem";
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                CreateMemFile(saveFileDialog.FileName);
            }
        }

        /// <summary>
        /// Creates the mem file of the playlist; the device keeps 20 characters of its name.
        /// </summary>
        public void CreateMemFile(string MemFile)
        {
            // For example, a 25-character name is cut to the first PARAM_MEMNAME_LENGTH characters
            // and given a ".mem" extension. Answering No cancels creation entirely. A name within
            // the limit keeps the chosen path unchanged.
            string MemName = Path.GetFileNameWithoutExtension(MemFile);
            if (MemName.Length > Constants.PARAM_MEMNAME_LENGTH)
            {
                MemFile = Path.Combine(Path.GetDirectoryName(MemFile), MemName.Substring(0, Constants.PARAM_MEMNAME_LENGTH) + ".mem");
                if (Messages.YesNoDialog(Messages.ReallyCutMemName(Path.GetFileName(MemFile))) == DialogResult.No)
                {
                    return;
                }
            }
            // The header goes to the status box before the work starts.
            Messages.Output(false, Messages.CreatingMemStartHeader + Messages.TimeStamp, "");
            // int.Parse throws FormatException if the sample rate text is not a number. Both the
            // compression index and its text are passed.
            MEMFile.CreateMemFile(F_PLAYLIST.WavFileList, int.Parse(CMB_SampleRate.Text), CMB_Compression.SelectedIndex, CMB_Compression.Text, MemFile, ReservedMemoryList, VoiceMacroList);
        }
        #endregion

        #region Windows
        private void MNI_AudioConfig_Click(object sender, EventArgs e)
        {
            // Each click opens a separate window that this form does not track.
            new AudioKonfigTool.AudiConfigTool().Show();
        }

        private void MNI_AudioConfig2_Click(object sender, EventArgs e)
        {
            new AudioKonfigTool2.AudiConfigTool().Show();
        }

        private void MNI_About_Click(object sender, EventArgs e)
        {
            // The same About instance is shown each time.
            F_ABOUT.Show();
        }

        private void MNI_Exit_Click(object sender, EventArgs e)
        {
            // Goes through GUI_FormClosing, so the exit confirmation still applies.
            Close();
        }
        #endregion

        public void loadPathDir()
        {
            // A missing file leaves wav_path_setting at its current value, which starts as "".
            if (File.Exists(WavPathFile))
            {
                wav_path_setting = File.ReadAllText(WavPathFile).Trim();
            }
        }

        /// <summary>
        /// Keeps the folder of wav_path_setting, which holds the last added file.
        /// </summary>
        public void savePathDir()
        {
            try
            {
                // The catch swallows any failure, such as an invalid path or a write error, so the
                // folder is simply not kept.
                File.WriteAllText(WavPathFile, Path.GetDirectoryName(wav_path_setting));
            }
            catch
            {
            }
        }
    }
}
