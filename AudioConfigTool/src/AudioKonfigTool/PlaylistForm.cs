/*
 * Shows the device playlist as an editable grid with one row per binary input, and moves it
 * between the grid and the shared configuration object. Load_Grid fills rows from the active
 * entries of _ASG_DATA.PlayListData. EndValidateGrid resets all 63 entries and rebuilds them from
 * the grid rows. When a row's input number or audio file changes, CellValueChanged sets error
 * texts and _RowValidatingActive, and RowValidating then keeps the user in that row until both
 * errors are clear. Every edit tells the main form there is something to save, and validation
 * turns the main form's other elements off and back on.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using COM.ALVEDEX.FLASHMANAGER;
using System.IO;

namespace AudioKonfigTool
{
    public partial class PlaylistForm : UserControl
    {
        /// <summary>
        /// Configuration shared with the main form; PlayListData is read and rewritten here at
        /// indexes 1 to 63 only.
        /// </summary>
        public ASG_Config _ASG_DATA;
        /// <summary>
        /// Set by CellValueChanged when the input or file column changes and cleared by
        /// RowValidated. While it is set, RowValidating refuses to leave a row that still has an
        /// error text on its input or file cell.
        /// </summary>
        public bool _RowValidatingActive;
        /// <summary>
        /// Owner form, called to mark unsaved changes and to switch its other controls off during
        /// validation and on again once the row is correct.
        /// </summary>
        private AudiConfigTool _MainForm;

        #region "Create PlayList"
        /// <summary>
        /// Row 0 exists right after InitializeComponent. It gets the same defaults RowsAdded gives
        /// later rows: button text Add, volume -0 dB, and Ack, Loop and Volume locked until the row
        /// validates.
        /// </summary>
        public PlaylistForm(AudiConfigTool MainForm, ASG_Config ASG_Data)
        {
            InitializeComponent();
            dataGridView1.Rows[0].Cells[3].Value = "Add";
            dataGridView1.Rows[0].Cells[4].ReadOnly = true;
            dataGridView1.Rows[0].Cells[5].ReadOnly = true;
            dataGridView1.Rows[0].Cells[6].Value = "-0 dB";
            dataGridView1.Rows[0].Cells[6].ReadOnly = true;

            _MainForm = MainForm;
            _ASG_DATA = ASG_Data;
            while (_ASG_DATA == null)
                ;
        }

        /// <summary>
        /// Handles the Add button in column 3. It lets the user pick a WAV file and checks its
        /// 44-byte header. If the header passes, it stores the full path in hidden column 1 and the
        /// bare file name in visible column 2.
        /// </summary>
        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex -1 is the header row, which has no button.
            if (e.ColumnIndex == 3 && e.RowIndex != -1)
            {
                // The change is marked as soon as the button is pressed, even if the dialog is
                // then cancelled or the file is rejected.
                _MainForm.saveItemsEn(true);

                var SetFile_Path = dataGridView1.Rows[e.RowIndex].Cells[1];
                var SetFile_Name = dataGridView1.Rows[e.RowIndex].Cells[2];
                Stream myStream = null;
                byte[] Header = new byte[44];

                OpenFileDialog openFileWAV = new OpenFileDialog();
                openFileWAV.Filter = "wav files (*.wav)|*.wav";
                openFileWAV.FilterIndex = 1;
                openFileWAV.RestoreDirectory = true;

                if (openFileWAV.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        if ((myStream = openFileWAV.OpenFile()) != null)
                        {
                            using (myStream)
                            {
                                // The canonical RIFF header has RIFF at offset 0 and WAVE at
                                // offset 8. Offset 22 is the low byte of the channel count and
                                // offset 34 the low byte of bits per sample, so a 16-bit mono file
                                // has 1 and 16 there. A file shorter than the header leaves the
                                // unread bytes at zero, so the channel or bit test fails.
                                myStream.Read(Header, 0, 44);
                                if ((Header[22] == 1) && (Header[34] == 16) &&
                                    (Header[0] == 'R' && Header[1] == 'I' && Header[2] == 'F' && Header[3] == 'F') &&
                                    (Header[8] == 'W' && Header[9] == 'A' && Header[10] == 'V' && Header[11] == 'E'))
                                {
                                    // The name is written before the path because writing column 1
                                    // fires CellValueChanged. That handler then clears the file
                                    // error on columns 1 and 2 and may unlock the row.
                                    SetFile_Name.Value = System.IO.Path.GetFileName(openFileWAV.FileName);
                                    SetFile_Name.ToolTipText = System.IO.Path.GetDirectoryName(openFileWAV.FileName);
                                    SetFile_Path.Value = openFileWAV.FileName;
                                }
                                else
                                    MessageBox.Show("WAV-File is not valid! Restrictions: 16Bit/Mono. Please convert the uesd file into the required format.");
                            }
                        }

                        myStream.Close();
                    }
                    catch (Exception ex)
                    {
                        // Errors from opening or reading the file are shown here; they occur
                        // before any cell is written.
                        MessageBox.Show("Error: Could not read file from disk. Original error: " + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Clicking a row header deletes that row, except row 0, which this handler never removes.
        /// A removed row drops out of what EndValidateGrid writes, and the main form's elements are
        /// enabled again unless a row left in the grid still shows an input or file error.
        /// </summary>
        private void dataGridView1_RowHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex > 0)
            {
                try
                {
                    dataGridView1.Rows.RemoveAt(e.RowIndex);

                    bool _RowError = false;
                    foreach (DataGridViewRow Row in dataGridView1.Rows)
                        _RowError |= Row.Cells[0].ErrorText != "" || Row.Cells[1].ErrorText != "";
                    if (!_RowError)
                        _MainForm.SetElements_Active();
                    _MainForm.saveItemsEn(true);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Gives a newly added row the same defaults as row 0 in the constructor. Load_Grid relies
        /// on this and then unlocks the cells of the rows it fills from data.
        /// </summary>
        private void dataGridView1_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            dataGridView1.Rows[e.RowIndex].Cells[3].Value = "Add";
            dataGridView1.Rows[e.RowIndex].Cells[4].ReadOnly = true;
            dataGridView1.Rows[e.RowIndex].Cells[5].ReadOnly = true;
            dataGridView1.Rows[e.RowIndex].Cells[6].Value = "-0 dB";
            dataGridView1.Rows[e.RowIndex].Cells[6].ReadOnly = true;
        }

        /// <summary>
        /// Runs when the user tries to leave a row. Only while _RowValidatingActive is set, an
        /// error text on the input cell or the file cell cancels the move and keeps focus in that
        /// row.
        /// </summary>
        private void dataGridView1_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (_RowValidatingActive)
            {
                if (dataGridView1.Rows[e.RowIndex].Cells[0].ErrorText == "" && dataGridView1.Rows[e.RowIndex].Cells[1].ErrorText == "")
                {
                    e.Cancel = false;
                }
                else
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Once a row has been left, the flag is cleared, so later row changes are not blocked
        /// until the next input or file edit.
        /// </summary>
        private void dataGridView1_RowValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (_RowValidatingActive)
            {
                _RowValidatingActive = false;
            }
        }

        /// <summary>
        /// Validates a row after its input number (column 0) or file path (column 1) changes. Each
        /// run sets the error texts again and locks the main form. Ack, Loop, Volume and the main
        /// form are unlocked only when both cells end with no error.
        /// </summary>
        private void dataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            int i;
            bool _InputOccurred = false;

            if (e.RowIndex >= 0 && e.ColumnIndex >= 0) // Eliminates the header Click event.
            {
                if (e.ColumnIndex == 0 || e.ColumnIndex == 1)
                {
                    {
                        _MainForm.saveItemsEn(true);

                        // Set before the checks so RowValidating holds the user in this row until
                        // the error texts below are clear.
                        _RowValidatingActive = true;
                        _MainForm.SetElements_Inactive();

                        // An empty input cell is flagged on any column 0 or 1 change. The number
                        // checks run only when column 0 itself changed, so a file change keeps
                        // whatever input error was already there.
                        if (dataGridView1.Rows[e.RowIndex].Cells[0].Value == null)
                        {
                            dataGridView1.Rows[e.RowIndex].Cells[0].ErrorText = "No Input selected!";
                        }
                        else if (e.ColumnIndex == 0) // Only check this column
                        {
                            if (Int32.TryParse(dataGridView1.Rows[e.RowIndex].Cells[0].Value.ToString(), out i))
                            {
                                // Example: 0, 64 or -3 get the range error; 12 goes on to the
                                // duplicate check.
                                if (i < 1 || i > 63)
                                {
                                    dataGridView1.Rows[e.RowIndex].Cells[0].ErrorText = "Only inputs between 1..63 are valid!";
                                }
                                else
                                {
                                    // When this is not the first input, validate it for avoiding the some Inputs more than once.
                                    if (dataGridView1.RowCount > 1)
                                    {
                                        // Compares every pair of rows by the text of their input
                                        // cells, skips empty cells, and sets the flag on any
                                        // match. The error text is always written to the edited
                                        // row. Example: rows holding 5 and 12, with 5 typed into a
                                        // third row, match on rows 0 and 2.
                                        for (var RowTest = 0; RowTest <= Convert.ToInt16(dataGridView1.RowCount) - 2; RowTest++)
                                            for (var RowTestNext = RowTest + 1; RowTestNext <= Convert.ToInt16(dataGridView1.RowCount) - 1; RowTestNext++)
                                                if (dataGridView1.Rows[RowTest].Cells[0].Value != null)
                                                    if (dataGridView1.Rows[RowTestNext].Cells[0].Value != null)
                                                        if (dataGridView1.Rows[RowTest].Cells[0].Value.ToString() == dataGridView1.Rows[RowTestNext].Cells[0].Value.ToString())
                                                            _InputOccurred = true;
                                        if (_InputOccurred == true)
                                            dataGridView1.Rows[e.RowIndex].Cells[0].ErrorText = "Input already used! Please select a free one!";
                                        else
                                            dataGridView1.Rows[e.RowIndex].Cells[0].ErrorText = "";
                                        _InputOccurred = false;
                                    }
                                    else
                                    {
                                        dataGridView1.Rows[e.RowIndex].Cells[0].ErrorText = "";
                                    }
                                }
                            }
                            else
                            {
                                dataGridView1.Rows[e.RowIndex].Cells[0].ErrorText = "Only digits are allowed!";
                            }
                        }

                        // The file check reads the hidden path column and copies its error to the
                        // visible name column, so the message appears next to the shown file name.
                        if (dataGridView1.Rows[e.RowIndex].Cells[1].Value == null)
                        {
                            dataGridView1.Rows[e.RowIndex].Cells[1].ErrorText = "Please add a audio file!";
                            dataGridView1.Rows[e.RowIndex].Cells[2].ErrorText = "Please add a audio file!";
                        }
                        else
                        {
                            dataGridView1.Rows[e.RowIndex].Cells[1].ErrorText = "";
                            dataGridView1.Rows[e.RowIndex].Cells[2].ErrorText = "";
                        }

                        // Cells 4 to 6 stay read-only until the row has a valid input and a file,
                        // so Ack, Loop and Volume cannot be set on an incomplete row.
                        if (dataGridView1.Rows[e.RowIndex].Cells[0].ErrorText == "" && dataGridView1.Rows[e.RowIndex].Cells[1].ErrorText == "")
                        {
                            dataGridView1.Rows[e.RowIndex].Cells[4].ReadOnly = false;
                            dataGridView1.Rows[e.RowIndex].Cells[5].ReadOnly = false;
                            dataGridView1.Rows[e.RowIndex].Cells[6].ReadOnly = false;

                            _MainForm.SetElements_Active();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Load_Grid counts row positions from 0, so the grid should hold no data rows when it
        /// starts.
        /// </summary>
        public void CLR_Grid()
        {
            dataGridView1.Rows.Clear();
        }

        /// <summary>
        /// Adds one row per active entry in ascending input order. GridPos counts only the added
        /// rows: with inputs 2 and 9 active, input 2 goes to grid row 0 and input 9 to row 1.
        /// </summary>
        public void Load_Grid()
        {
            int GridPos = 0;

            for (int i = 1; i <= 63; i++)
            {
                if (_ASG_DATA.PlayListData[i].Active == true)
                {
                    // Fills input, full path and file name in one call. RowsAdded then locks cells
                    // 4 to 6 and sets its defaults, which the next lines override.
                    this.dataGridView1.Rows.Add(new Object[] { i, _ASG_DATA.PlayListData[i].AudioFile, System.IO.Path.GetFileName(_ASG_DATA.PlayListData[i].AudioFile) });

                    dataGridView1.Rows[GridPos].Cells[2].ToolTipText = System.IO.Path.GetDirectoryName(_ASG_DATA.PlayListData[i].AudioFile);

                    dataGridView1.Rows[GridPos].Cells[4].ReadOnly = false;
                    dataGridView1.Rows[GridPos].Cells[5].ReadOnly = false;
                    dataGridView1.Rows[GridPos].Cells[6].ReadOnly = false;

                    dataGridView1.Rows[GridPos].Cells[4].Value = _ASG_DATA.PlayListData[i].EnAck;
                    dataGridView1.Rows[GridPos].Cells[5].Value = _ASG_DATA.PlayListData[i].Loop;

                    // Each level below 7 is 6.5 dB quieter: level n shows -(7 - n) × 6.5 dB, so 3
                    // gives 4 × 6.5 = -26 dB. A value outside 0 to 7 matches no case and keeps the
                    // -0 dB default from RowsAdded.
                    switch (_ASG_DATA.PlayListData[i].Volume)
                    {
                        case 7:
                            dataGridView1.Rows[GridPos].Cells[6].Value = "-0 dB";
                            break;
                        case 6:
                            dataGridView1.Rows[GridPos].Cells[6].Value = "-6.5 dB";
                            break;
                        case 5:
                            dataGridView1.Rows[GridPos].Cells[6].Value = "-13 dB";
                            break;
                        case 4:
                            dataGridView1.Rows[GridPos].Cells[6].Value = "-19.5 dB";
                            break;
                        case 3:
                            dataGridView1.Rows[GridPos].Cells[6].Value = "-26 dB";
                            break;
                        case 2:
                            dataGridView1.Rows[GridPos].Cells[6].Value = "-32.5 dB";
                            break;
                        case 1:
                            dataGridView1.Rows[GridPos].Cells[6].Value = "-39 dB";
                            break;
                        case 0:
                            dataGridView1.Rows[GridPos].Cells[6].Value = "-45.5 dB";
                            break;
                    }

                    GridPos++;
                }
            }
        }

        /// <summary>
        /// Rebuilds the playlist in _ASG_DATA from the grid. First all 63 entries are reset to
        /// inactive, no file, no Ack or Loop and volume 7; then each row marks its input active.
        /// Inputs with no row end up cleared, and a later row with the same input overwrites an
        /// earlier one.
        /// </summary>
        public void EndValidateGrid()
        {
            for (var PlaylistCl = 1; PlaylistCl <= 63; PlaylistCl++)
            {
                _ASG_DATA.PlayListData[PlaylistCl].Active = false;
                _ASG_DATA.PlayListData[PlaylistCl].AudioFile = null;
                _ASG_DATA.PlayListData[PlaylistCl].EnAck = false;
                _ASG_DATA.PlayListData[PlaylistCl].Loop = false;
                _ASG_DATA.PlayListData[PlaylistCl].Volume = 7;
            }

            // Stops one row short of RowCount, so the grid's last row is never written. Each row
            // is looked up by the number in its input cell. That number must be 1 to 63 and the
            // path cell must be non-null for these writes to succeed.
            for (var GridPos = 0; GridPos <= Convert.ToInt16(dataGridView1.RowCount) - 2; GridPos++)
            {
                _ASG_DATA.PlayListData[(int)Convert.ToInt16(dataGridView1.Rows[GridPos].Cells[0].Value)].Active = true;
                _ASG_DATA.PlayListData[(int)Convert.ToInt16(dataGridView1.Rows[GridPos].Cells[0].Value)].AudioFile = dataGridView1.Rows[GridPos].Cells[1].Value.ToString();
                _ASG_DATA.PlayListData[(int)Convert.ToInt16(dataGridView1.Rows[GridPos].Cells[0].Value)].EnAck = Convert.ToBoolean(dataGridView1.Rows[GridPos].Cells[4].Value);
                _ASG_DATA.PlayListData[(int)Convert.ToInt16(dataGridView1.Rows[GridPos].Cells[0].Value)].Loop = Convert.ToBoolean(dataGridView1.Rows[GridPos].Cells[5].Value);

                // Reverses the Load_Grid table, so the combo text picks the level: -26 dB gives 3.
                // Any other text matches no case and keeps volume 7 from the reset.
                switch (Convert.ToString(dataGridView1.Rows[GridPos].Cells[6].Value))
                {
                    case "-0 dB":
                        _ASG_DATA.PlayListData[(int)Convert.ToInt16(dataGridView1.Rows[GridPos].Cells[0].Value)].Volume = 7;
                        break;
                    case "-6.5 dB":
                        _ASG_DATA.PlayListData[(int)Convert.ToInt16(dataGridView1.Rows[GridPos].Cells[0].Value)].Volume = 6;
                        break;
                    case "-13 dB":
                        _ASG_DATA.PlayListData[(int)Convert.ToInt16(dataGridView1.Rows[GridPos].Cells[0].Value)].Volume = 5;
                        break;
                    case "-19.5 dB":
                        _ASG_DATA.PlayListData[(int)Convert.ToInt16(dataGridView1.Rows[GridPos].Cells[0].Value)].Volume = 4;
                        break;
                    case "-26 dB":
                        _ASG_DATA.PlayListData[(int)Convert.ToInt16(dataGridView1.Rows[GridPos].Cells[0].Value)].Volume = 3;
                        break;
                    case "-32.5 dB":
                        _ASG_DATA.PlayListData[(int)Convert.ToInt16(dataGridView1.Rows[GridPos].Cells[0].Value)].Volume = 2;
                        break;
                    case "-39 dB":
                        _ASG_DATA.PlayListData[(int)Convert.ToInt16(dataGridView1.Rows[GridPos].Cells[0].Value)].Volume = 1;
                        break;
                    case "-45.5 dB":
                        _ASG_DATA.PlayListData[(int)Convert.ToInt16(dataGridView1.Rows[GridPos].Cells[0].Value)].Volume = 0;
                        break;
                }
            }
        }

        /// <summary>
        /// Check box and combo box edits are committed as soon as they become dirty. The value is
        /// stored in the cell without waiting for the user to leave it, and the change is marked
        /// for saving.
        /// </summary>
        private void dataGridView1_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (((DataGridView)sender).CurrentCell.OwningColumn is DataGridViewCheckBoxColumn ||
                ((DataGridView)sender).CurrentCell.OwningColumn is DataGridViewComboBoxColumn)
            {
                _MainForm.saveItemsEn(true);
                ((DataGridView)sender).CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }
        #endregion
    }
}
