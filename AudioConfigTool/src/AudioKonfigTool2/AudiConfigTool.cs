/*
 * Keeps one device record, the signal records and the audio file records in three public arrays,
 * and moves them between the form's controls, a text config file and a mem file. WriteControls
 * fills the controls from the arrays with _Updating set, so the change events it raises are
 * ignored. After that, every control edit goes through Config_Changed, which calls ReadControls
 * and then has the embedded PlaylistForm validate again. Save and mem-file creation first commit
 * the grid edit, validate the playlist and recompute every record's CRC8. OpenConfig parses into
 * temporaries and copies into the arrays only after the whole file has been checked, so the arrays
 * are never reassigned.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace AudioKonfigTool2
{
    /// <summary>
    /// The second audio configuration window: one device record, six signal records and 64 audio
    /// files, edited through the controls and the playlist, saved to and opened from the config
    /// file laid out in Configs.cs, and written to a mem file by MemFileCreator.
    /// </summary>
    public partial class AudiConfigTool : Form
    {
        /// <summary>
        /// Segment lines of the config file that Configs holds no constant for.
        /// </summary>
        const string MgcStrCfgData = "ASG-CONFDATA-SEG";
        const string MgcStrFileDescr = "ASG-FDESCR-SEG";

        /// <summary>
        /// These arrays are handed to PlaylistForm at construction and to MemFileCreator later;
        /// OpenConfig copies into them instead of replacing them.
        /// </summary>
        public Configs.DeviceConfig[] DevCfg = new Configs.DeviceConfig[] { Configs.defaultDevCfg };
        /// <summary>
        /// The length of this array decides the number of grid rows and the number of signal
        /// records written to and read from files.
        /// </summary>
        public Configs.SignalConfig[] SigCfg = Enumerable.Repeat(Configs.defaultSigCfg, 6).ToArray();
        public Configs.AudioFile[] AudFiles = Enumerable.Repeat(Configs.defaultAudFile, Configs.AUDIO_CONFIG_NUMBER_MAX).ToArray();
        public PlaylistForm playlistForm1;

        /// <summary>
        /// Used only to ask for the mem file name; Save_Data returning "" counts as cancelled.
        /// </summary>
        GEN_MEMCONF _MemConf = new GEN_MEMCONF();
        /// <summary>
        /// Kept unclamped, so that later increases and decreases stay exact even while the bar
        /// itself is pinned at its maximum.
        /// </summary>
        int _FlashBytesUsed = 0;
        /// <summary>
        /// Set while the controls are filled from the configuration, which they must not read
        /// back half done; the constructor's WriteControls clears it.
        /// </summary>
        bool _Updating = true;
        /// <summary>
        /// Filled by the catch blocks of SaveConfig and OpenConfig and shown by the default branch
        /// of ShowResult.
        /// </summary>
        string _LastError = "";

        public AudiConfigTool()
        {
            InitializeComponent();

            // The rows must exist before WriteControls indexes Rows[i]; events raised while they
            // are added return early because _Updating starts true.
            for (int i = 0; i < SigCfg.Length; i++)
            {
                // Only the read-only Input cell is filled here, with the 1-based signal number;
                // WriteControls fills the other cells.
                dataGridView_Signals.Rows.Add(new object[] { i + 1 });
            }

            playlistForm1 = new PlaylistForm(this, DevCfg, AudFiles, SigCfg);
            playlistForm1.Dock = DockStyle.Fill;
            panel_Playlist.Controls.Add(playlistForm1);

            // WriteControls clears _Updating, so from here on control events reach Config_Changed;
            // the playlist grid is loaded afterwards from the same arrays.
            WriteControls();
            playlistForm1.Load_Grid();
        }

        #region Flash usage bar
        public void UpdateProgressBar(int max, int value)
        {
            // Maximum is set first so that the clamp in SetFlashUsage uses the new limit.
            progressBar_Flash.Maximum = max;
            SetFlashUsage(value);
        }

        public void ProgressBarIncrease(int value)
        {
            SetFlashUsage(_FlashBytesUsed + value);
        }

        public void ProgressBarDecrease(int value)
        {
            SetFlashUsage(_FlashBytesUsed - value);
        }

        private void SetFlashUsage(int value)
        {
            _FlashBytesUsed = value;
            // ProgressBar.Value throws outside Minimum..Maximum, hence the clamp; with maximum
            // 1000 and value 1200 the bar shows full, the label reads "1200 of 1000" and turns
            // red.
            progressBar_Flash.Value = Math.Max(0, Math.Min(value, progressBar_Flash.Maximum));
            label_Flash.Text = String.Format("Flash: {0} of {1} bytes", value, progressBar_Flash.Maximum);
            label_Flash.ForeColor = (value > progressBar_Flash.Maximum) ? System.Drawing.Color.Red : System.Drawing.SystemColors.ControlText;
        }
        #endregion

        #region Controls <-> configuration
        /// <summary>
        /// Shows DevCfg and SigCfg in the controls. A signal with a group turns grouping on.
        /// </summary>
        private void WriteControls()
        {
            // Each assignment below raises a change event, and Config_Changed returns early while
            // this is set.
            _Updating = true;
            // The index follows the item order EDGE, LEVEL, PERMANENT.
            comboBox_TriggerType.SelectedIndex = DevCfg[0].TriggerMode;
            numericUpDown_DebounceTime.Value = DevCfg[0].DebounceTime;
            numericUpDown_IgnoreTime.Value = DevCfg[0].IgnoreTime;
            numericUpDown_AckComb.Value = DevCfg[0].AckComb;
            numericUpDown_ClrCmdComb.Value = DevCfg[0].ClrCmdComb;
            // The five ID bytes form one 40-bit number with byte 0 most significant, so bytes 01
            // 02 03 04 05 give 0x0102030405. The cast to long comes before the shift because a
            // shift of an int by 32 would be a shift by 0.
            numericUpDown_ConfId.Value = ((long)DevCfg[0].ConfIdByte0 << 32) | ((long)DevCfg[0].ConfIdByte1 << 24) |
                                         ((long)DevCfg[0].ConfIdByte2 << 16) | ((long)DevCfg[0].ConfIdByte3 << 8) | DevCfg[0].ConfIdByte4;
            checkBox_VolumeCtrl.Checked = (DevCfg[0].VolumeCtrl != 0);
            checkBox_CmdBuf.Checked = (DevCfg[0].CmdBuf != 0);
            checkBox_PreemptScd.Checked = (DevCfg[0].PreemptScd != 0);
            checkBox_EnableLoad.Checked = (DevCfg[0].EnableLoad != 0);
            // Grouping is not stored as its own field; it is derived from whether any signal has a
            // group.
            checkBox_EnableGrouping.Checked = SigCfg.Any(s => s.Group != Configs.SIGNAL_CONFIG_INVALID_GROUP);

            for (int i = 0; i < SigCfg.Length; i++)
            {
                DataGridViewCellCollection cells = dataGridView_Signals.Rows[i].Cells;
                cells[Mode.Index].Value = SigCfg[i].Mode.ToString();
                cells[SwitchOnLvl.Index].Value = SigCfg[i].SwitchOnLvl.ToString();
                cells[SwitchOffLvl.Index].Value = SigCfg[i].SwitchOffLvl.ToString();
                // Groups are stored 0-based and shown 1-based, so a stored 2 is shown as "3".
                cells[Group.Index].Value = (SigCfg[i].Group == Configs.SIGNAL_CONFIG_INVALID_GROUP) ? "-" : (SigCfg[i].Group + 1).ToString();
            }
            _Updating = false;
            // Set after _Updating is cleared, so the column follows the checkbox value derived
            // above.
            Group.ReadOnly = !checkBox_EnableGrouping.Checked;
        }

        /// <summary>
        /// Takes the controls into DevCfg and SigCfg. Flags are stored as 255 for true and 0 for
        /// false, as in the audio records. Without grouping every signal is in no group.
        /// </summary>
        private void ReadControls()
        {
            // ReadControls is the reverse of WriteControls, field by field.
            long confId = (long)numericUpDown_ConfId.Value;
            byte group;

            DevCfg[0].TriggerMode = (byte)comboBox_TriggerType.SelectedIndex;
            DevCfg[0].DebounceTime = (byte)numericUpDown_DebounceTime.Value;
            DevCfg[0].IgnoreTime = (byte)numericUpDown_IgnoreTime.Value;
            DevCfg[0].AckComb = (byte)numericUpDown_AckComb.Value;
            DevCfg[0].ClrCmdComb = (byte)numericUpDown_ClrCmdComb.Value;
            // Each byte cast keeps the low 8 bits of the shifted value; 0x0102030405 >> 32 gives 1
            // and >> 24 gives 0x0102, stored as 2.
            DevCfg[0].ConfIdByte0 = (byte)(confId >> 32);
            DevCfg[0].ConfIdByte1 = (byte)(confId >> 24);
            DevCfg[0].ConfIdByte2 = (byte)(confId >> 16);
            DevCfg[0].ConfIdByte3 = (byte)(confId >> 8);
            DevCfg[0].ConfIdByte4 = (byte)confId;
            DevCfg[0].VolumeCtrl = (byte)(checkBox_VolumeCtrl.Checked ? 255 : 0);
            DevCfg[0].CmdBuf = (byte)(checkBox_CmdBuf.Checked ? 255 : 0);
            DevCfg[0].PreemptScd = (byte)(checkBox_PreemptScd.Checked ? 255 : 0);
            DevCfg[0].EnableLoad = (byte)(checkBox_EnableLoad.Checked ? 255 : 0);

            for (int i = 0; i < SigCfg.Length; i++)
            {
                DataGridViewCellCollection cells = dataGridView_Signals.Rows[i].Cells;
                // Invalid cell text leaves the old value in place instead of writing 0.
                SigCfg[i].Mode = CellByte(cells[Mode.Index], SigCfg[i].Mode);
                SigCfg[i].SwitchOnLvl = CellByte(cells[SwitchOnLvl.Index], SigCfg[i].SwitchOnLvl);
                SigCfg[i].SwitchOffLvl = CellByte(cells[SwitchOffLvl.Index], SigCfg[i].SwitchOffLvl);
                // The text "-" fails TryParse and gives the invalid group, and "3" gives stored
                // group 2.
                SigCfg[i].Group = (checkBox_EnableGrouping.Checked && byte.TryParse(Convert.ToString(cells[Group.Index].Value), out group)) ?
                                  (byte)(group - 1) : Configs.SIGNAL_CONFIG_INVALID_GROUP;
            }
        }

        /// <summary>
        /// A cell that holds no byte value is marked and keeps the old value.
        /// </summary>
        private static byte CellByte(DataGridViewCell cell, byte old)
        {
            byte value;

            // An empty cell gives "" through Convert.ToString and fails the parse. The non-empty
            // ErrorText makes the grid show its error mark on the cell.
            cell.ErrorText = byte.TryParse(Convert.ToString(cell.Value), out value) ? "" : "Only values 0..255 are allowed!";
            // The empty ErrorText serves as the success flag for the parse above.
            return ("" == cell.ErrorText) ? value : old;
        }

        /// <summary>
        /// Any change of the device or signal controls is taken over and the playlist is
        /// validated again, since grouping, trigger type and combinations decide what it allows;
        /// the sample rates are compared only with grouping on.
        /// </summary>
        private void Config_Changed(object sender, EventArgs e)
        {
            // This drops the events raised while WriteControls fills the controls, so half-filled
            // controls are not read back.
            if (_Updating)
                return;

            Group.ReadOnly = !checkBox_EnableGrouping.Checked;
            // The configuration is read before the playlist checks run, so they see the new
            // values.
            ReadControls();
            playlistForm1.validateGridCompletely();
            playlistForm1.CheckForInconsistentSampleRates();
        }

        private void dataGridView_Signals_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Grid edits take the same path as the other controls, including the _Updating guard.
            Config_Changed(sender, e);
        }

        private void dataGridView_Signals_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // A combo box cell is committed as soon as a new item is picked, so CellValueChanged
            // fires at once instead of when the cell is left.
            if (dataGridView_Signals.CurrentCell.OwningColumn is DataGridViewComboBoxColumn)
                dataGridView_Signals.EndEdit();
        }

        /// <summary>
        /// Having a handler at all stops DataGridView from showing its default error dialog, for
        /// example for a Group value not in the item list.
        /// </summary>
        private void dataGridView_Signals_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }
        #endregion

        #region Config file
        /// <summary>
        /// Puts the CRC8 of each record into its last byte.
        /// </summary>
        private void InsertChecksums()
        {
            // The checksums must be current before GetAsByte serializes the records, because the
            // CRC sits in each record's last byte.
            DevCfg[0].CrcChecksum = RecordCrc(Configs.GetAsByte(DevCfg[0]));
            for (int i = 0; i < SigCfg.Length; i++)
                SigCfg[i].CrcChecksum = RecordCrc(Configs.GetAsByte(SigCfg[i]));
            for (int i = 0; i < AudFiles.Length; i++)
                AudFiles[i].Cfg.CrcChecksum = RecordCrc(Configs.GetAsByte(AudFiles[i].Cfg));
        }

        private static byte RecordCrc(byte[] record)
        {
            // The last byte holds the checksum itself and is left out of the calculation.
            return CrcFunctions.Crc8Calc(record, record.Length - 1);
        }

        /// <summary>
        /// One data line: the record's bytes in hex, filled up with 00 to 16 bytes.
        /// </summary>
        private static string HexLine(byte[] record)
        {
            // Array.Copy throws if a record is longer than the 16-byte line; a 10-byte record ends
            // in six "00" bytes.
            byte[] line = new byte[16];
            Array.Copy(record, line, record.Length);
            // BitConverter gives uppercase hex pairs joined with '-', such as "0A-FF", which
            // become "0A FF".
            return BitConverter.ToString(line).Replace('-', ' ');
        }

        /// <summary>
        /// Reads a segment line and its data line, and checks the record's CRC8 in its last byte
        /// (size - 1).
        /// </summary>
        private static byte[] ReadRecord(string[] lines, ref int n, string segment, int size)
        {
            // After n++ the value of n is the 1-based number of the line just checked, which is
            // what the message reports.
            if (lines[n++] != segment)
                throw new InvalidDataException(String.Format("Line {0}: {1} expected", n, segment));

            // Bad hex throws FormatException from Convert.ToByte, and OpenConfig's catch turns it
            // into ERR.
            byte[] data = lines[n++].Split(' ').Select(s => Convert.ToByte(s, 16)).ToArray();
            // Only the first size bytes count; the padding after the CRC byte is not checked.
            if ((data.Length != 16) || !CrcFunctions.Crc8Check(data[size - 1], data, size - 1))
                throw new InvalidDataException(String.Format("Line {0}: CRC error", n));

            return data;
        }

        public retType SaveConfig(string fileName)
        {
            try
            {
                // Recomputed on every save so that edits since the last save are covered.
                InsertChecksums();
                using (StreamWriter sw = new StreamWriter(fileName))
                {
                    // The line order written here is exactly the order in which OpenConfig reads
                    // the lines back.
                    sw.WriteLine(Configs.MgcStrFileHdr + Configs.MgcStrFileVersion);
                    sw.WriteLine(MgcStrCfgData);
                    sw.WriteLine(Configs.MgcStrDevCfg);
                    sw.WriteLine(HexLine(Configs.GetAsByte(DevCfg[0])));
                    foreach (Configs.SignalConfig sig in SigCfg)
                    {
                        sw.WriteLine(Configs.MgcStrSigCfg);
                        sw.WriteLine(HexLine(Configs.GetAsByte(sig)));
                    }
                    foreach (Configs.AudioFile aud in AudFiles)
                    {
                        sw.WriteLine(Configs.MgcStrAudCfg);
                        sw.WriteLine(HexLine(Configs.GetAsByte(aud.Cfg)));
                    }
                    // All records come first, then one PlayBegin line and one path line per audio
                    // file, then a single PlayEnd line.
                    sw.WriteLine(MgcStrFileDescr);
                    foreach (Configs.AudioFile aud in AudFiles)
                    {
                        sw.WriteLine(Configs.MgcStrPlayBegin);
                        sw.WriteLine(aud.Path);
                    }
                    sw.WriteLine(Configs.MgcStrPlayEnd);
                }
            }
            catch (Exception e)
            {
                // Any exception, from opening the file to writing it, becomes ERR with its message
                // kept for ShowResult.
                _LastError = e.Message;
                return retType.ERR;
            }

            return retType.OK;
        }

        /// <summary>
        /// The configuration is taken over only when the whole file was read without error.
        /// </summary>
        public retType OpenConfig(string fileName)
        {
            Configs.DeviceConfig dev;
            Configs.SignalConfig[] sig = new Configs.SignalConfig[SigCfg.Length];
            // The audio entries start from defaults; only Cfg and Path are overwritten from the
            // file.
            Configs.AudioFile[] aud = Enumerable.Repeat(Configs.defaultAudFile, AudFiles.Length).ToArray();
            // Reading starts at index 2 because index 0 holds the header with its version and
            // index 1 holds the data-segment line.
            int n = 2;

            try
            {
                string[] lines = File.ReadAllLines(fileName);

                if (!lines[0].StartsWith(Configs.MgcStrFileHdr))
                    throw new InvalidDataException("This is not a configuration file");
                // The text after the header prefix is the version. An unsupported version returns
                // without setting _LastError, and ShowResult has its own message for that case.
                if (!Configs.MgcStrFileVersionCompatibilityList.Contains(lines[0].Substring(Configs.MgcStrFileHdr.Length)))
                    return retType.VERSION_UNSUPPORTED;
                if (lines[1] != MgcStrCfgData)
                    throw new InvalidDataException("Line 2: " + MgcStrCfgData + " expected");

                // The record size comes from the in-memory struct, and ReadRecord looks for the
                // CRC at that size minus one.
                dev = Configs.ParseDevCfg(ReadRecord(lines, ref n, Configs.MgcStrDevCfg, Configs.GetStructSize(DevCfg[0])));
                for (int i = 0; i < sig.Length; i++)
                    sig[i] = Configs.ParseSigCfg(ReadRecord(lines, ref n, Configs.MgcStrSigCfg, Configs.GetStructSize(sig[i])));
                for (int i = 0; i < aud.Length; i++)
                    aud[i].Cfg = Configs.ParseAudCfg(ReadRecord(lines, ref n, Configs.MgcStrAudCfg, Configs.GetStructSize(aud[i].Cfg)));

                // A file that ends too early throws IndexOutOfRangeException here or above, which
                // the catch turns into ERR.
                if (lines[n++] != MgcStrFileDescr)
                    throw new InvalidDataException(String.Format("Line {0}: {1} expected", n, MgcStrFileDescr));
                for (int i = 0; i < aud.Length; i++)
                {
                    if (lines[n++] != Configs.MgcStrPlayBegin)
                        throw new InvalidDataException(String.Format("Line {0}: {1} expected", n, Configs.MgcStrPlayBegin));
                    aud[i].Path = lines[n++];
                }
                // Here n is not advanced, so n + 1 is the 1-based line number; lines after PlayEnd
                // are not read.
                if (lines[n] != Configs.MgcStrPlayEnd)
                    throw new InvalidDataException(String.Format("Line {0}: {1} expected", n + 1, Configs.MgcStrPlayEnd));

                // This point is reached only after every check has passed, so a failing file
                // leaves the current configuration untouched.
                DevCfg[0] = dev;
                Array.Copy(sig, SigCfg, sig.Length);
                Array.Copy(aud, AudFiles, aud.Length);
                // The controls are refreshed under the _Updating guard, and the playlist grid is
                // reloaded from the arrays just copied.
                WriteControls();
                playlistForm1.Load_Grid();
            }
            catch (Exception e)
            {
                _LastError = e.Message;
                return retType.ERR;
            }

            return retType.OK;
        }

        private void ShowResult(string action, string fileName, retType ret)
        {
            switch (ret)
            {
                case retType.OK:
                    MessageBox.Show(action + " " + fileName, "Configuration", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
                case retType.VERSION_UNSUPPORTED:
                    MessageBox.Show("The file version is not supported:\n" + fileName, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case retType.ABORT:
                    MessageBox.Show("Cancelled.", "Configuration", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
                // Covers ERR and any other value, and shows the message kept in _LastError.
                default:
                    MessageBox.Show("The configuration file could not be processed:\n" + fileName + "\n" + _LastError, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
            }
        }

        private void button_Open_Click(object sender, EventArgs e)
        {
            // If the dialog is cancelled, ABORT remains and leads to the "Cancelled." message.
            retType ret = retType.ABORT;

            if (openFileDialog_Cfg.ShowDialog() == DialogResult.OK)
                ret = OpenConfig(openFileDialog_Cfg.FileName);
            ShowResult("Opened", openFileDialog_Cfg.FileName, ret);
        }

        private void button_Save_Click(object sender, EventArgs e)
        {
            retType ret = retType.ABORT;

            // Commits a pending cell edit, which runs Config_Changed, before the playlist check
            // and the save.
            dataGridView_Signals.EndEdit();
            // A false result stops the save without any message from this method.
            if (!playlistForm1.EndValidateGrid(true))
                return;
            if (saveFileDialog_Cfg.ShowDialog() == DialogResult.OK)
                ret = SaveConfig(saveFileDialog_Cfg.FileName);
            ShowResult("Saved", saveFileDialog_Cfg.FileName, ret);
        }
        #endregion

        #region Mem file
        /// <summary>
        /// MemFileCreator sums only the audio records, so the device and signal records get
        /// theirs here.
        /// </summary>
        public MemFileCreator.Errors CreateMemFile(string fileName)
        {
            // Every record's checksum is refreshed here, although MemFileCreator sums only the
            // audio records.
            InsertChecksums();
            return new MemFileCreator(DevCfg, SigCfg, AudFiles).Create(fileName);
        }

        private void button_CreateMem_Click(object sender, EventArgs e)
        {
            string fileName;

            dataGridView_Signals.EndEdit();
            if (!playlistForm1.EndValidateGrid(true))
                return;
            // An empty name counts as cancelled, and nothing further happens.
            if ("" == (fileName = _MemConf.Save_Data("")))
                return;

            // Each MemFileCreator result maps to its own message, and the default covers write
            // failures and any other value.
            switch (CreateMemFile(fileName))
            {
                case MemFileCreator.Errors.NONE:
                    MessageBox.Show("Mem file created:\n" + fileName, "Mem file", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
                case MemFileCreator.Errors.MEMORY:
                    MessageBox.Show("The audio files do not fit into the flash, or a file is empty.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case MemFileCreator.Errors.PARAMS_INVALID:
                    MessageBox.Show("The configuration is incomplete.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                default:
                    MessageBox.Show("The mem file could not be written:\n" + fileName, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
            }
        }
        #endregion
    }
}
