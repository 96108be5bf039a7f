/*
 * Edits the table that maps binary input combinations (1 to 63) to audio files and their playback
 * options, and writes it back into the shared audio-file array. Load_Grid fills the grid from that
 * array. Each edit is rechecked by validateGridCell against a lookup of allowed combinations,
 * which validateGridCompletely builds from signal groups and from the device's acknowledge and
 * clear-command combinations. EndValidateGrid copies rows back into the array by input number and
 * reports whether any cell still shows an error. Adding or removing a file moves the main form's
 * progress bar by the file's size without its ID3 tag, so a file used by several rows counts once.
 * Sample rates read from MP3 and WAV headers sit in a hidden column and are compared to raise a
 * warning.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;


namespace AudioKonfigTool2
{
    public partial class PlaylistForm : UserControl
    {
        /// <summary>
        /// Device settings; this form reads only element 0, for its AckComb, ClrCmdComb and CmdBuf
        /// values.
        /// </summary>
        Configs.DeviceConfig[] _DevCfg;
        /// <summary>
        /// Audio entries indexed by input combination, so the row with input 5 belongs to
        /// _AudFiles[5]; this form writes paths, options and groups into them.
        /// </summary>
        Configs.AudioFile[] _AudFiles;
        /// <summary>
        /// Signal settings; each signal's Group decides which input bits may be combined when
        /// validateGridCompletely builds combinationList.
        /// </summary>
        Configs.SignalConfig[] _SigCfg;
        /// <summary>
        /// Main form holding the progress bar, the warning label, the trigger type box and the
        /// grouping checkbox used by this control.
        /// </summary>
        AudiConfigTool _MainForm;

        /// <summary>
        /// Lookup indexed by input combination: 0 means not possible with the current grouping, 255
        /// means any combination is allowed, the two constants below mark acknowledge or
        /// clear-command collisions, and other values are a group index plus one.
        /// </summary>
        int[] combinationList = new int[64];

        /// <summary>
        /// Markers that validateGridCompletely writes into combinationList and validateGridCell
        /// turns into error texts for the clear-command and acknowledge combinations.
        /// </summary>
        const byte INPUT_COMB_DUPLICATES_CMD_CLR = 0xFD;
        const byte INPUT_COMB_DUPLICATES_ACK = 0xFE;

        public PlaylistForm(AudiConfigTool MainForm, Configs.DeviceConfig[] dev_cfg, Configs.AudioFile[] aud_files, Configs.SignalConfig[] sig_cfg)
        {
            _MainForm = MainForm;
            _DevCfg = dev_cfg;
            _AudFiles = aud_files;
            _SigCfg = sig_cfg;

            InitializeComponent();

            // Gives the grid's initial row the same defaults dataGridView1_RowsAdded gives later
            // rows: an Add button, option cells locked and volume 0 until the row has a valid
            // input and file.
            dataGridView1.Rows[0].Cells[SetFile.Index].Value = "Add";

            dataGridView1.Rows[0].Cells[Ack.Index].ReadOnly = true;
            dataGridView1.Rows[0].Cells[Loop.Index].ReadOnly = true;
            dataGridView1.Rows[0].Cells[PlayOnce.Index].ReadOnly = true;
            dataGridView1.Rows[0].Cells[Volume.Index].Value = "0";
            dataGridView1.Rows[0].Cells[Volume.Index].ReadOnly = true;
        }

        /// <summary>
        /// Handles the Add button: lets the user pick a file for a row, updates the array and
        /// progress bar, checks the file, and warns about sample-rate mismatches.
        /// </summary>
        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for a click on the column header, which has no row to edit.
            if ((e.ColumnIndex == SetFile.Index) && (e.RowIndex != -1))
            {
                OpenFileDialog openFileDialog1 = new OpenFileDialog();
                // The file's slot in _AudFiles comes from the input number, so a row with no input
                // has nowhere to store the path.
                if (dataGridView1.Rows[e.RowIndex].Cells[BinaryInput.Index].Value == null)
                {
                    MessageBox.Show("Please enter valid input combination first");
                    return;
                }

                openFileDialog1.Filter = "audio files (*.mp3;*.wav)|*.mp3;*.wav|mp3 files (*.mp3)|*.mp3|wav files (*.wav)|*.wav|all files (*.*)|*.*";
                openFileDialog1.FilterIndex = 1;
                openFileDialog1.RestoreDirectory = true;

                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    // ExchangeFile must run before CheckAudioFile, because it reads the old path
                    // from the row's AudioFile cell, which CheckAudioFile overwrites with the new
                    // one.
                    ExchangeFile(openFileDialog1.FileName, e.RowIndex);

                    string err;

                    if ("" != (err = CheckAudioFile(openFileDialog1.FileName, e.RowIndex, true)))
                    {
                        MessageBox.Show(err, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    // Warns only when the first mismatching row is the row just changed and its
                    // file loaded cleanly, so a mismatch that already exists elsewhere does not
                    // prompt again.
                    if ((e.RowIndex == CheckForInconsistentSampleRates()) && ("" == err))
                        MessageBox.Show("Warning - Inconsistent sample rates deteted!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);    
                }		
            }
        }

        /// <summary>
        /// Puts the path into the row, adds the file size to the progress bar when asked, checks
        /// the format through the MP3 or WAV loader, and returns the error text, or "" if the file
        /// is usable.
        /// </summary>
        private String CheckAudioFile(string filePath, int rowIndex, bool isNewFile)
        {
            Configs.AudioType  audioType = Configs.AudioType.NONE;
            string              extension, errors = "";

            extension = System.IO.Path.GetExtension(filePath).ToLower();

            // The name, folder tooltip and full path are written before any check, so even a
            // missing or rejected file stays visible in its row.
            dataGridView1.Rows[rowIndex].Cells[FileName.Index].Value = System.IO.Path.GetFileName(filePath);
            dataGridView1.Rows[rowIndex].Cells[FileName.Index].ToolTipText = System.IO.Path.GetDirectoryName(filePath);
            dataGridView1.Rows[rowIndex].Cells[AudioFile.Index].Value = filePath;

            if (!File.Exists(filePath))
            {
                dataGridView1.Rows[rowIndex].Cells[FileName.Index].ErrorText = "file not found";
                errors = String.Format("The file {0} was not found", filePath);
            }
            else
            {
                // The size is added only for a new file that no other row already uses; if row 2
                // already holds the same path, CheckMultiInput returns 2 and nothing is added.
                if (isNewFile && (CheckMultiInput(filePath, rowIndex) < 0))
                {
                    _MainForm.ProgressBarIncrease(GetFileSize(filePath));    
                }

                // The type comes from the lowercase extension alone, so "A.MP3" counts as MP3; the
                // loaders then check the file's content.
                if (".mp3" == extension)
                {
                    audioType = Configs.AudioType.MP3;
                }
                else if (".wav" == extension)
                {
                    audioType = Configs.AudioType.WAV;
                }
                else
                {
                    audioType = Configs.AudioType.NONE;
                }


                switch (audioType)
                {
                    case Configs.AudioType.MP3:
                        errors = LoadAndCheckMp3File(filePath, rowIndex);
                        if ("" != errors)
                            dataGridView1.Rows[rowIndex].Cells[FileName.Index].ErrorText = "format error";
                        break;

                    case Configs.AudioType.WAV:
                        errors = LoadAndCheckWavFile(filePath, rowIndex);
                        if ("" != errors)
                            dataGridView1.Rows[rowIndex].Cells[FileName.Index].ErrorText = "format error";
                        break;

                    default:
                        dataGridView1.Rows[rowIndex].Cells[FileName.Index].ErrorText = "file type " + extension + " is not supported";
                        errors = "file type " + extension + " is not supported";
                        break;
                }
            }

            if ("" == errors)
                dataGridView1.Rows[rowIndex].Cells[FileName.Index].ErrorText = "";
            else
            {
                // A failed file gets rate "0", which CheckForInconsistentSampleRates skips once a
                // reference rate is set, and its rate tooltip is cleared.
                dataGridView1.Rows[rowIndex].Cells[sampleRate.Index].Value = "0";
                dataGridView1.Rows[rowIndex].Cells[Volume.Index].ToolTipText = "";
            }
            // Refreshes the warning label for every result, including a failure that removed the
            // only mismatching rate.
            CheckForInconsistentSampleRates();

            return errors;
        }

        /// <summary>
        /// Returns the first row other than index whose AudioFile cell equals path (CompareTo
        /// returning 0), or -1; rows without a file are skipped.
        /// </summary>
        private int CheckMultiInput(string path, int index)
        {
            for (int i = 0; i < dataGridView1.Rows.Count; i++)
            {

                if (i != index)
                {
                    if (dataGridView1.Rows[i].Cells[AudioFile.Index].Value != null)
                    {
                        if (dataGridView1.Rows[i].Cells[AudioFile.Index].Value.ToString().CompareTo(path) == 0)
                        {
                            return i;
                        }
                    }
                }
            }

            return -1;
        }


        /// <summary>
        /// Stores new_file in the _AudFiles entry for the row's input and releases the old file's
        /// size from the progress bar.
        /// </summary>
        void ExchangeFile(string new_file, int rowIndex)
        {
            // With no input in the row, neither the array nor the progress bar changes.
            if (dataGridView1.Rows[rowIndex].Cells[BinaryInput.Index].Value != null)
            {
                int idx;

                if ((dataGridView1.Rows[rowIndex].Cells[AudioFile.Index].Value != null) && 
                   (File.Exists(dataGridView1.Rows[rowIndex].Cells[AudioFile.Index].Value.ToString())))
                {
                    // The old file is the one in this row's AudioFile cell, whatever input the row
                    // has now. Its size is released only if no other row still uses it, which
                    // keeps the flash total counting each file once.
                    if (CheckMultiInput(dataGridView1.Rows[rowIndex].Cells[AudioFile.Index].Value.ToString(), rowIndex) < 0)	//Don't want to subtract progressbar twice!
                    {
                        _MainForm.ProgressBarDecrease(GetFileSize(dataGridView1.Rows[rowIndex].Cells[AudioFile.Index].Value.ToString()));
                    } 
                 }

                // An input that is no digit or outside _AudFiles is marked as an error in its row
                // and stores no path; EndValidateGrid takes the path from the grid once it is valid.
                if (int.TryParse(dataGridView1.Rows[rowIndex].Cells[BinaryInput.Index].Value.ToString(), out idx) && (idx >= 0) && (idx < _AudFiles.Length))
                    _AudFiles[idx].Path = new_file;
            }
        }


        /// <summary>
        /// Reads the MPEG frame header after any ID3v2 tag, accepts only single-channel files, and
        /// writes the sample rate to the hidden column and the volume tooltip; returns "" on
        /// success.
        /// </summary>
        string LoadAndCheckMp3File(string fileName, int rowIndex)
        {
            string errors = "";
            byte[] buffer = new byte[10];
            int offset = 0;
            uint rate = 0;

            try
            {
                FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                using (fs)
                {
                    // The first 10 bytes hold an ID3v2 header if the file starts with "ID3";
                    // otherwise bytes 2 and 3 are already part of the first frame header.
                    fs.Read(buffer, 0, 10);
                    if (buffer[0] == 0x49  && buffer[1] == 0x44  && buffer[2] == 0x33)       //an ID3 header might follow, skip it if so
                    {
                        // Each size byte carries 7 bits; bytes 00 00 02 01 give (2 << 7) | 1 =
                        // 257, so the frame header starts at byte 267, after the 10-byte header.
                        offset = (buffer[6] << 21) | (buffer[7] << 14) | (buffer[8] << 7) | (buffer[9]);   //ID3       field is syncsafe int (msb of each byte is unused)
                        fs.Position = offset + 10;
                        // The 4 frame header bytes overwrite buffer[0..3], so the checks below
                        // read the same positions with or without a tag.
                        fs.Read(buffer,0, 4);
                    }

                    // The top two bits of the fourth header byte are the channel mode, and 11
                    // means single channel.
                    if (0xC0 == (buffer[3] & 0xC0))       //Check for a mono mp3
                    {
                        // Bits 2 and 3 of the third header byte are the sample-rate index; 00, 01
                        // and 10 map to 44100, 48000 and 32000, and the reserved value 11 gives
                        // rate 0 without an error.
                        switch (buffer[2] & 0x0C)
                        {
                            case 0x00:
                                rate = 44100;
                                break;

                            case 0x04:
                                rate = 48000;
                                break;

                            case 0x08:
                                rate = 32000;
                                break;

                            default:
                                rate = 0;
                                break;
                        }
                        dataGridView1.Rows[rowIndex].Cells[sampleRate.Index].Value = rate.ToString();
                        dataGridView1.Rows[rowIndex].Cells[Volume.Index].ToolTipText = "Sample Rate: " + rate.ToString();
                    }
                    else
                    {
                        errors = "MP3-File is not valid! Only mono allowed:\n" + fileName;
                    }
                }
                fs.Close();
            }
            catch (Exception e)
            {
                errors = "Error: Could not read file " + fileName + " from disk. Original error: " + e.Message;
            }

            return errors;
        }


        /// <summary>
        /// Checks the fixed 44-byte RIFF/WAVE header for mono 16-bit data and writes its sample
        /// rate to the hidden column and the volume tooltip; returns "" on success.
        /// </summary>
        string LoadAndCheckWavFile(string fileName, int rowIndex)
        {
            byte[] buffer = new byte[44];
            uint rate = 0;
            string errors = "";

            try
            {
                FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);

                using (fs)
                {
                    fs.Read(buffer, 0, 44);
                    // Offset 22 is the low byte of the channel count and offset 34 the low byte of
                    // bits per sample in the standard header layout.
                    if ((buffer[22] == 0x01) && //Check for mono
                        (buffer[34] == 0x10) && //Check for 16 bit per sample
                        (buffer[0] == 0x52) &&  //'R'
                        (buffer[1] == 0x49) &&  //'I'
                        (buffer[2] == 0x46) &&  //'F'
                        (buffer[3] == 0x46) &&  //'F'
                        (buffer[8] == 0x57) &&  //'W'
                        (buffer[9] == 0x41) &&  //'A'
                        (buffer[10] == 0x56) && //'V'
                        (buffer[11] == 0x45))   //'E'
                    {
                        // The rate at offsets 24 to 27 is little-endian: bytes 44 AC 00 00 give
                        // 0xAC44 = 44100.
                        rate = buffer[24];
                        rate += (uint)buffer[25] << 8;
                        rate += (uint)buffer[26] << 16;
                        rate += (uint)buffer[27] << 24;
                        dataGridView1.Rows[rowIndex].Cells[sampleRate.Index].Value = rate.ToString();
                        dataGridView1.Rows[rowIndex].Cells[Volume.Index].ToolTipText = "Sample Rate: " + rate.ToString();
                    }
                    else
                        errors = "WAV-File is not valid! Restrictions: 16Bit/Mono. Please convert the uesd file into the required format:\n" + fileName;
                }
                fs.Close();
            }
            catch (Exception e)
            {
                errors = "Error: Could not read file " + fileName + " from disk. Original error: " + e.Message;
            }

            return errors;
        }


        /// <summary>
        /// Resets one _AudFiles entry to no path and zero settings; an index past the end of the
        /// array is ignored.
        /// </summary>
        private void ClearElement(int idx)
        {
            if (idx >= _AudFiles.Length)
                return;

            _AudFiles[idx].Path = null;
            _AudFiles[idx].Cfg.Acknowledge = 0;
            _AudFiles[idx].Cfg.BaseAddr = 0;
            _AudFiles[idx].Cfg.CrcChecksum = 0;
            _AudFiles[idx].Cfg.Format = 0;
            _AudFiles[idx].Cfg.Length = 0;
            _AudFiles[idx].Cfg.Loop = 0;
            _AudFiles[idx].Cfg.Volume = 0;
            _AudFiles[idx].Cfg.PlayOnce = 0;
            _AudFiles[idx].Cfg.reserved1 = 0;
        }
        
        
        /// <summary>
        /// A click on a row header deletes that row, clearing its array entry and releasing its
        /// file size.
        /// </summary>
        private void dataGridView1_RowHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                try
                {
                    // A row missing its input or its file is removed without touching the array or
                    // the progress bar.
                    if ((dataGridView1.Rows[e.RowIndex].Cells[BinaryInput.Index].Value != null) && (dataGridView1.Rows[e.RowIndex].Cells[AudioFile.Index].Value != null))
                    {
                        int idx = int.Parse(dataGridView1.Rows[e.RowIndex].Cells[BinaryInput.Index].Value.ToString());

                        ClearElement(idx);

                        // This must run before RemoveAt, since removing the row shifts the indexes
                        // that CheckMultiInput compares against.
                        // A file gone from disk has no size to release.
                        if (File.Exists(dataGridView1.Rows[e.RowIndex].Cells[AudioFile.Index].Value.ToString()) &&
                            (CheckMultiInput(dataGridView1.Rows[e.RowIndex].Cells[AudioFile.Index].Value.ToString(), e.RowIndex) < 0))
                        {
                            _MainForm.ProgressBarDecrease(GetFileSize(dataGridView1.Rows[e.RowIndex].Cells[AudioFile.Index].Value.ToString()));    
                        }
                    }

                    // If int.Parse fails on a non-digit input, the catch below is reached before
                    // this line and the row stays.
                    dataGridView1.Rows.RemoveAt(e.RowIndex);
                    CheckForInconsistentSampleRates();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Each new row starts with an Add button, locked option cells and volume 0;
        /// validateGridCell unlocks the options once the row has a valid input and file.
        /// </summary>
        private void dataGridView1_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            dataGridView1.Rows[e.RowIndex].Cells[SetFile.Index].Value = "Add";

            dataGridView1.Rows[e.RowIndex].Cells[Ack.Index].ReadOnly = true;
            dataGridView1.Rows[e.RowIndex].Cells[Loop.Index].ReadOnly = true;
            dataGridView1.Rows[e.RowIndex].Cells[PlayOnce.Index].ReadOnly = true;
            dataGridView1.Rows[e.RowIndex].Cells[Volume.Index].Value = "0";
            dataGridView1.Rows[e.RowIndex].Cells[Volume.Index].ReadOnly = true;

        }

        /// <summary>
        /// Rechecks only the changed cell; validateGridCell ignores every column except
        /// BinaryInput, AudioFile and Volume.
        /// </summary>
        private void dataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            validateGridCell(e.RowIndex, e.ColumnIndex);
        }

        /// <summary>
        /// Rebuilds combinationList from the signal groups and the device combinations, shows or
        /// hides PlayOnce, and then revalidates every cell.
        /// </summary>
        public void validateGridCompletely()
        {
            bool can_be_grouped_together = false;
            uint combination = 0;

            // Commits a pending edit so the cell values validated below include it.
            dataGridView1.EndEdit();

            //Reset the Group Combo List
            for (uint i = 0; i < combinationList.Length; i++)
                combinationList[i] = 0;

            // Builds one bit mask per group index i.
            for (int i = 0; i < _SigCfg.Length; i++)
            {
                combination = 0;
                for (uint j = 0; j < _SigCfg.Length; j++)
                {
                    // Bit j is set when signal j belongs to group i; signals 0 and 2 in group 0
                    // give combination 5 (binary 101).
                    if (_SigCfg[j].Group == i)
                        combination |= (uint)1 << (byte)j;
                    // During the first pass the inner loop checks every signal, so one signal with
                    // the invalid group sets this flag and the pass marks all 64 entries 255.
                    if (Configs.SIGNAL_CONFIG_INVALID_GROUP == _SigCfg[j].Group)
                        can_be_grouped_together = true;
                }

                for (uint j = 0; j < combinationList.Length; j++)
                {
                    if (can_be_grouped_together)
                    {	//all inputs are grouped: knock yourself out
                        combinationList[j] = 255;
                    }
                    else
                    {
                        if (combinationList[j] == 0)
                        {
                            // j is a subset of the group's bits; for combination 5 the entries 0,
                            // 1, 4 and 5 get 1, and the first group to claim an entry keeps it.
                            if (j == (j & combination))
                            {
                                combinationList[j] = i + 1;
                            }
                        }
                        // Marks the combination that equals the device's acknowledge bits inside
                        // this group, overriding the group number; the clear-command check below
                        // can override it in turn.
                        if (((_DevCfg[0].AckComb & combination) != 0) && (j == (_DevCfg[0].AckComb & combination)))
                        {
                            combinationList[j] = INPUT_COMB_DUPLICATES_ACK;
                        }
                        if (((_DevCfg[0].ClrCmdComb & combination) != 0) && (j == (_DevCfg[0].ClrCmdComb & combination)))
                        {
                            combinationList[j] = INPUT_COMB_DUPLICATES_CMD_CLR;
                        }
                    }
                }
                // With all entries already 255 the remaining groups cannot change anything.
                if (can_be_grouped_together)
                    break;
            }

            // PlayOnce is shown only for the PERMANENT trigger type; EndValidateGrid writes false
            // into the hidden PlayOnce cells.
            if (_MainForm.comboBox_TriggerType.Text != "PERMANENT")
                dataGridView1.Columns[PlayOnce.Index].Visible = false;
            else
                dataGridView1.Columns[PlayOnce.Index].Visible = true;


            //validate all grid cells
            for (int i = 0; i < dataGridView1.RowCount; i++)
            {
                for (int j = 0; j < dataGridView1.ColumnCount; j++)
                {
                    validateGridCell(i, j);
                }
            }
        }

        /// <summary>
        /// Sets error texts and tooltips for the input, file and volume cells of one row, records
        /// the group of a valid input in _AudFiles, and unlocks the option cells once input and
        /// file are both valid.
        /// </summary>
        private void validateGridCell(int rowIdx, int colIdx)
        {
            int combination;
            int vol;
            bool Duplicate_Found = false;
            if ((rowIdx >= 0) && (colIdx >= 0))
            {
                if ((colIdx == BinaryInput.Index) ||
                    (colIdx == AudioFile.Index) ||
                    (colIdx == Volume.Index))
                {
                    //Audio File chosen but no input - Button clicked first
                    if ((dataGridView1.Rows[rowIdx].Cells[BinaryInput.Index].Value == null) &&
                        (dataGridView1.Rows[rowIdx].Cells[AudioFile.Index].Value != null))
                    {
                        dataGridView1.Rows[rowIdx].Cells[BinaryInput.Index].ErrorText = "No Input selected!";
                    }
                    else if (colIdx == BinaryInput.Index)
                    {
                        if (dataGridView1.Rows[rowIdx].Cells[BinaryInput.Index].Value == null)
                            return;

                        if (int.TryParse(dataGridView1.Rows[rowIdx].Cells[BinaryInput.Index].Value.ToString(), out combination))
                        {
                            // The value indexes the 64-entry combinationList, so only 1..63 pass
                            // on.
                            if ((combination < 1) || (combination > 63))
                            {
                                dataGridView1.Rows[rowIdx].Cells[BinaryInput.Index].ErrorText = "Only inputs between 0..63 are valid!";
                            }
                            else if (dataGridView1.RowCount > 1)
                            {
                                // Compares every pair of rows (i < j) by input text; with 4 rows
                                // the pairs are (0,1), (0,2), (0,3), (1,2), (1,3) and (2,3).
                                for (int i = 0; i <= ((Convert.ToInt16(dataGridView1.RowCount) - 2)); ++i)
                                {
                                    for (int j = (i + 1); j <= (Convert.ToInt16(dataGridView1.RowCount) - 1); ++j)
                                    {
                                        if (dataGridView1.Rows[j].Cells[BinaryInput.Index].Value != null)
                                        {
                                            // Only a pair that includes this row makes it a duplicate.
                                            if (((i == rowIdx) || (j == rowIdx)) &&
                                                (dataGridView1.Rows[i].Cells[BinaryInput.Index].Value.ToString() == dataGridView1.Rows[j].Cells[BinaryInput.Index].Value.ToString()))
                                            {
                                                Duplicate_Found = true;
                                            }

                                        }
                                    }
                                }
                                // The checks run in order and the first that matches sets the
                                // error, so a combination impossible under the grouping is
                                // reported even if it is also a duplicate.
                                if (combinationList[combination] == 0)
                                {
                                    dataGridView1.Rows[rowIdx].Cells[BinaryInput.Index].ErrorText = "Input combination not possible with the current grouping!";
                                    dataGridView1.Rows[rowIdx].Cells[BinaryInput.Index].ToolTipText = "";
                                }
                                else if (Duplicate_Found == true)
                                {

                                    dataGridView1.Rows[rowIdx].Cells[BinaryInput.Index].ErrorText = "Input already used! Please select a free one!";
                                }
                                else if (((dataGridView1.Rows[rowIdx].Cells[BinaryInput.Index].Value != null) && (dataGridView1.Rows[rowIdx].Cells[BinaryInput.Index].Value.ToString() == _DevCfg[0].AckComb.ToString()))
                                         || (combinationList[combination] == INPUT_COMB_DUPLICATES_ACK))
                                {
                                    dataGridView1.Rows[rowIdx].Cells[BinaryInput.Index].ErrorText = "Input already used as acknowledge combination!";
                                }
                                else if (((dataGridView1.Rows[rowIdx].Cells[BinaryInput.Index].Value != null) && (_DevCfg[0].CmdBuf != 0) && (dataGridView1.Rows[rowIdx].Cells[BinaryInput.Index].Value.ToString() == _DevCfg[0].ClrCmdComb.ToString()))
                                        || (combinationList[combination] == INPUT_COMB_DUPLICATES_CMD_CLR))
                                {
                                    dataGridView1.Rows[rowIdx].Cells[BinaryInput.Index].ErrorText = "Input already used as clear command buffer combination!";
                                }
                                else
                                {
                                    // Input 5 with combinationList[5] == 1 gets the tooltip
                                    // "Group: 1" and _AudFiles[5].group = 1; the value 255 means
                                    // ungrouped and shows no tooltip.
                                    if (255 != combinationList[combination])
                                        dataGridView1.Rows[rowIdx].Cells[BinaryInput.Index].ToolTipText = "Group: " + combinationList[combination].ToString();
                                    else
                                        dataGridView1.Rows[rowIdx].Cells[BinaryInput.Index].ToolTipText = "";

                                    (_AudFiles[combination]).group = combinationList[combination];
                                    dataGridView1.Rows[rowIdx].Cells[BinaryInput.Index].ErrorText = "";
                                }
                                Duplicate_Found = false;
                            }
                            else
                                dataGridView1.Rows[rowIdx].Cells[BinaryInput.Index].ErrorText = "";
                        }
                        else
                            dataGridView1.Rows[rowIdx].Cells[BinaryInput.Index].ErrorText = "Only digits are allowed!";
                    }

                    // This method only unlocks the option cells and never locks them again.
                    if ((dataGridView1.Rows[rowIdx].Cells[AudioFile.Index].Value != null) &&
                        (dataGridView1.Rows[rowIdx].Cells[BinaryInput.Index].Value != null) &&
                        (dataGridView1.Rows[rowIdx].Cells[BinaryInput.Index].ErrorText == "") &&
                        (dataGridView1.Rows[rowIdx].Cells[AudioFile.Index].ErrorText == ""))
                    {
                        dataGridView1.Rows[rowIdx].Cells[Ack.Index].ReadOnly = false;
                        dataGridView1.Rows[rowIdx].Cells[Loop.Index].ReadOnly = false;
                        dataGridView1.Rows[rowIdx].Cells[PlayOnce.Index].ReadOnly = false;
                        dataGridView1.Rows[rowIdx].Cells[Volume.Index].ReadOnly = false;
                    }

                    // Check the Volume-Setting:
                    if ((colIdx == Volume.Index) && (dataGridView1.Rows[rowIdx].Cells[Volume.Index].Value != null))
                    {
                        // The volume is a damping in dB from 0 to 51; it is stored as five times
                        // that value, so 51 becomes 255 and still fits a byte.
                        if (int.TryParse(dataGridView1.Rows[rowIdx].Cells[Volume.Index].Value.ToString(), out vol))
                        {
                            if ((vol < 0) || (vol > 51))
                            {
                                dataGridView1.Rows[rowIdx].Cells[Volume.Index].ErrorText = "Given volume out of Range! Allowed range is [0dB : 51dB].";
                            }
                            else
                            {
                                dataGridView1.Rows[rowIdx].Cells[Volume.Index].ErrorText = string.Empty;
                            }
                        }
                        else
                        {
                            dataGridView1.Rows[rowIdx].Cells[Volume.Index].ErrorText = "This is not a valid volume.";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the grid from _AudFiles, one row per entry with a path, rechecks each file, and
        /// then validates the whole grid.
        /// </summary>
        public void Load_Grid()
        {
            int rowNum = 0;

            // Resets the progress bar before the files below add their sizes again.
            _MainForm.UpdateProgressBar((int)MemFileCreator.c_FlashSizeBytes, Configs.DefaultCfgSize());   //Initialize progress bar
            dataGridView1.Rows.Clear();
            //Load existing information
            for (int i = 0; i < _AudFiles.Length; i++)
            {
                if (!String.IsNullOrEmpty(_AudFiles[i].Path))
                {
                    // Fills BinaryInput, AudioFile and FileName in that order; Rows.Add raises
                    // RowsAdded, which locks the option cells, so the unlocking and values below
                    // must follow it.
                    dataGridView1.Rows.Add(i, _AudFiles[i].Path, Path.GetFileName(_AudFiles[i].Path));
                    dataGridView1.Rows[rowNum].Cells[FileName.Index].ToolTipText = System.IO.Path.GetDirectoryName(_AudFiles[i].Path);
                    dataGridView1.Rows[rowNum].Cells[Ack.Index].ReadOnly = false;
                    dataGridView1.Rows[rowNum].Cells[Loop.Index].ReadOnly = false;
                    dataGridView1.Rows[rowNum].Cells[PlayOnce.Index].ReadOnly = false;
                    dataGridView1.Rows[rowNum].Cells[Volume.Index].ReadOnly = false;
                    dataGridView1.Rows[rowNum].Cells[Ack.Index].Value = (_AudFiles[i].Cfg.Acknowledge != 0);
                    dataGridView1.Rows[rowNum].Cells[Loop.Index].Value = (_AudFiles[i].Cfg.Loop != 0);
                    dataGridView1.Rows[rowNum].Cells[PlayOnce.Index].Value = (_AudFiles[i].Cfg.PlayOnce != 0);
                    // The stored value is five times the dB damping, so a stored 25 shows as 5.
                    dataGridView1.Rows[rowNum].Cells[Volume.Index].Value = (byte)(_AudFiles[i].Cfg.Volume / 5);

                    String err;

                    // Passing true adds each file's size; a path shared by two entries counts
                    // once, because CheckMultiInput finds the earlier row.
                    if ("" != (err = CheckAudioFile(_AudFiles[i].Path, rowNum, true)))
                    {
                        MessageBox.Show(err, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    // rowNum counts grid rows apart from i because empty entries are skipped;
                    // paths in entries 3 and 7 become rows 0 and 1 with inputs 3 and 7.
                    rowNum++;
                }
            }

            validateGridCompletely();
        }


        /// <summary>
        /// Rewrites _AudFiles from the grid after a full validation and returns false if any cell
        /// shows an error or an exception occurs; verbose shows the result to the user.
        /// </summary>
        public bool EndValidateGrid(bool verbose)
        {
            int idx = 0;
            bool everything_ok = true;

            // Clear the input combinations
            for (int i = 0; i < Configs.AUDIO_CONFIG_NUMBER_MAX; i++)
            {
                // Clearing every entry first means an input no longer in the grid leaves no old
                // data behind.
                _AudFiles[i] = Configs.defaultAudFile;
            }

            try
            {
                validateGridCompletely();
                // RowCount - 2 skips the last row, the empty row for new entries.
                for (int i = 0; i <= (dataGridView1.RowCount - 2); ++i)
                {
                    if (dataGridView1.Rows[i].Cells[BinaryInput.Index].Value != null)
                    {
                        idx = int.Parse(dataGridView1.Rows[i].Cells[BinaryInput.Index].Value.ToString());

                        // An input past the array's end writes nothing, but its row's errors still
                        // count below.
                        if (idx < _AudFiles.Length)
                        {
                            if (dataGridView1.Columns[PlayOnce.Index].Visible == false)
                               dataGridView1.Rows[i].Cells[PlayOnce.Index].Value = false;
                            _AudFiles[idx].Path = dataGridView1.Rows[i].Cells[AudioFile.Index].Value.ToString();
                            // Checkbox states are stored as 255 for true and 0 for false.
                            _AudFiles[idx].Cfg.Acknowledge = (byte)(Convert.ToBoolean(dataGridView1.Rows[i].Cells[Ack.Index].Value) ? 255 : 0);
                            _AudFiles[idx].Cfg.Loop = (byte)(Convert.ToBoolean(dataGridView1.Rows[i].Cells[Loop.Index].Value) ? 255 : 0);
                            _AudFiles[idx].Cfg.PlayOnce = (byte)(Convert.ToBoolean(dataGridView1.Rows[i].Cells[PlayOnce.Index].Value) ? 255 : 0);
                            _AudFiles[idx].Cfg.Volume = (byte)(Convert.ToByte(dataGridView1.Rows[i].Cells[Volume.Index].Value) * 5);

                            // Passing false rechecks the file and its rate without changing the
                            // progress bar again.
                            CheckAudioFile(_AudFiles[idx].Path, i, false);
                        }
                    }

                    //validate completely, e.g. env. config switches which rejects some choses files
                    for (int j = 0; j < dataGridView1.ColumnCount; j++)
                    {
                        // Any error text in the row, including the file errors that CheckAudioFile
                        // just set, makes the result false.
                        if ("" != dataGridView1.Rows[i].Cells[j].ErrorText)
                        {
                            everything_ok = false;
                        }
                    }
                }
            }
            catch
            {
                // For example, int.Parse on a non-digit input lands here and makes the result
                // false.
                everything_ok = false;
            }

            if (verbose)
            {
                // The sample-rate warning is shown only when there are no errors, and it does not
                // change the result.
                if (!everything_ok)
                    MessageBox.Show("There are errors in the playlist. These have to be fixed first.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                else if (-1 != CheckForInconsistentSampleRates())
                    MessageBox.Show("Inconsistent sample rates detected. This can lead to issues when playing back more than one file at the same time.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
            return everything_ok;
        }

        /// <summary>
        /// Commits checkbox and combo box edits at once, so CellValueChanged fires on the click
        /// instead of when the cell loses focus.
        /// </summary>
        private void dataGridView1_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (((DataGridView)sender).CurrentCell.OwningColumn is DataGridViewCheckBoxColumn ||
                ((DataGridView)sender).CurrentCell.OwningColumn is DataGridViewComboBoxColumn)
            {
                ((DataGridView)sender).CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }


        /// <summary>
        /// Returns the file length minus any ID3v2 tag and its 10-byte header, the amount the
        /// progress bar adds or removes for the file.
        /// </summary>
        private int GetFileSize(string path)
        {
            byte[] buffer = new byte[10];
            int size = 0, tagsize = 0;

            // Null or empty paths count as size 0 without opening anything.
            if (String.IsNullOrEmpty(path))
                return 0;

            size = (int) new FileInfo(path).Length;

            using(FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                fs.Read(buffer, 0, 10);
                if (buffer[0] == 0x49 && buffer[1] == 0x44 && buffer[2] == 0x33)       //an ID3 header might follow, get its size if present
                {
                    tagsize = (buffer[6] << 21) | (buffer[7] << 14) | (buffer[8] << 7) | (buffer[9]);   //ID3       field is syncsafe int (msb of each byte is unused)
                    // A 1,000,000-byte file with a 257-byte tag counts as 1,000,000 - 257 - 10 =
                    // 999,733 bytes.
                    size -= tagsize;
                    size -= 10; //for the header-block
                }

                fs.Close();
            }
  
            return size;
        }
        
        
        //returns the index of the entry that leads to the inconsist rates. If no inconsistencies are found, -1 is returned.
        public int CheckForInconsistentSampleRates()
        {
            // Scans rows in order against the first rate found; rates 44100, 0, 48000 return 2,
            // because the zero row is skipped.
            int idx = -1;
            int i = 0, firstRate = 0, currentRate = 0;

            // With grouping off no rows are compared, so the result is -1 and the label is
            // cleared.
            if (_MainForm.checkBox_EnableGrouping.Checked)
            {
                // RowCount - 1 leaves out the empty row for new entries.
                for (i = 0; i < (dataGridView1.RowCount - 1); ++i)
                {
                    if (dataGridView1.Rows[i].Cells[sampleRate.Index].Value != null)
                    {
                        if (int.TryParse(dataGridView1.Rows[i].Cells[sampleRate.Index].Value.ToString(), out currentRate))
                        {
                            // A zero met before any other rate leaves firstRate at 0, so the next
                            // row becomes the reference.
                            if (firstRate == 0)
                                firstRate = currentRate;
                            else
                            {
                                if ((currentRate != 0) && (firstRate != currentRate))
                                {
                                    idx = i;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // The label reflects this call's result, so a later call with no mismatch clears it.
            if (idx >= 0)
            {
                _MainForm.lblWarning.Text = "Warning - inconsistent sample rates detected!!!";
                _MainForm.lblWarning.BackColor = Color.Yellow;
            }
            else
            {
                _MainForm.lblWarning.Text = "";
                _MainForm.lblWarning.BackColor = Color.Transparent;
            }

            return idx;
        }
    }
}
