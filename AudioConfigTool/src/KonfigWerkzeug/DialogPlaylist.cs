/*
 * Edits an ordered list of WAV files as ListView rows of directory and file name, and WavFileList
 * holds the last saved copy. Rows are added through a file dialog that starts in
 * GUI.F_GUI.wav_path_setting, and they are reordered or deleted while one row is kept selected.
 * Save copies the rows into WavFileList; Cancel or closing through the frame rebuilds the rows
 * from it, so edits are discarded. All three hide the form, which keeps the instance and its saved
 * list for the next showing.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;

using KonfigWerkzeug;


namespace KonfigWerkzeug {
internal partial class DialogPlaylist : Form {

    /// <summary>
    /// Rows are in playlist order; column 0 is the directory with its trailing separator, and
    /// column 1 is the file name.
    /// </summary>
    public string[,] WavFileList;


    public DialogPlaylist() {
        // Starts as 0×0, so a Cancel before any Save rebuilds an empty list.
        WavFileList = new string[0, 0];
        InitializeComponent();
    }



    private void BTN_AddWavFiles_Click(object sender, EventArgs e) {

        // Lade den gespeicherten Pfad
        GUI.F_GUI.loadPathDir();

        OpenFileDialog openFileDialog = new OpenFileDialog();
        openFileDialog.Filter = "WAV-Files(*.wav)|*.wav";
        openFileDialog.Multiselect = true;
        openFileDialog.Title = "Select WAV-Files";
        openFileDialog.AddExtension = true;
        openFileDialog.InitialDirectory = GUI.F_GUI.wav_path_setting;

        DialogResult result = openFileDialog.ShowDialog();

        if (result == DialogResult.OK) {

            string[,] WavSongs = new string[openFileDialog.FileNames.Length, 2];

            for(int i = 0; i < openFileDialog.FileNames.Length; i++) {

                // The directory is what remains after the short name is removed from the full
                // path, e.g. C:\wav\a.wav minus a.wav gives C:\wav\.
                WavSongs[i, 0] = (openFileDialog.FileNames[i]).Replace(openFileDialog.SafeFileNames[i], "");
                WavSongs[i, 1] = openFileDialog.SafeFileNames[i];
            }

            for(int i = 0; i < WavSongs.GetLength(0); i++) {

                // Add returns the new item, so SubItems.Add fills its File column; new rows go
                // after the existing ones.
                LIV_Playlist.Items.Add(WavSongs[i, 0]).SubItems.Add(WavSongs[i, 1]);
            }
            
            // Speichere den Pfad
            GUI.F_GUI.wav_path_setting = openFileDialog.FileName;
            GUI.F_GUI.savePathDir();
        }

        openFileDialog.Dispose();
    }

    private void BTN_Delete_Click(object sender, EventArgs e) {

        if(LIV_Playlist.SelectedItems.Count > 0) {

            int selectedIndex = LIV_Playlist.SelectedItems[0].Index;

            LIV_Playlist.Items.Remove(LIV_Playlist.SelectedItems[0]);

            // Selects a neighbour: at index 0 the new first row, at the old last index the
            // previous row, otherwise the row that slid into the freed index. E.g. deleting index
            // 2 of three rows leaves Count 2, equal to the index, so index 1 is selected; deleting
            // the only row selects nothing.
            if(selectedIndex == 0) {

                if(LIV_Playlist.Items.Count > 0) {

                    LIV_Playlist.Items[selectedIndex].Selected = true;
                    LIV_Playlist.Select();
                }                

            } else if(selectedIndex == LIV_Playlist.Items.Count) {

                if(LIV_Playlist.Items.Count > 0) {

                    LIV_Playlist.Items[selectedIndex - 1].Selected = true;
                    LIV_Playlist.Select();
                }

            } else {
                LIV_Playlist.Items[selectedIndex].Selected = true;
                LIV_Playlist.Select();
            }

        }
    }

    private void BTN_Up_Click(object sender, EventArgs e) {

        if(LIV_Playlist.SelectedItems.Count > 0) {

            int selectedIndex = LIV_Playlist.SelectedItems[0].Index;

            if(selectedIndex != 0) {

                // The item goes one slot higher after it is removed, e.g. index 2 becomes 1.
                // At index 0 nothing moves.
                ListViewItem movedItem = LIV_Playlist.Items[selectedIndex];

                LIV_Playlist.Items.RemoveAt(selectedIndex);

                LIV_Playlist.Items.Insert(selectedIndex - 1, movedItem);

                selectedIndex--;
            }

            LIV_Playlist.Items[selectedIndex].Selected = true;
            LIV_Playlist.Select();
        }
    }

    private void BTN_Down_Click(object sender, EventArgs e) {

        if(LIV_Playlist.SelectedItems.Count > 0) {

            int selectedIndex = LIV_Playlist.SelectedItems[0].Index;

            // Index plus one equal to Count means the last row, which stays where it is; e.g.
            // index 3 of four rows does not move.
            if(selectedIndex + 1 != LIV_Playlist.Items.Count) {

                ListViewItem movedItem = LIV_Playlist.Items[selectedIndex];

                LIV_Playlist.Items.RemoveAt(selectedIndex);

                // Reinserting the row one slot lower after its removal swaps it with the next row:
                // with A B C, moving A gives B A C.
                LIV_Playlist.Items.Insert(selectedIndex + 1, movedItem);
                    
                selectedIndex++;
            }

            LIV_Playlist.Items[selectedIndex].Selected = true;
            LIV_Playlist.Select();
        }

    }

    private void BTN_Cancel_Click(object sender, EventArgs e) {

        LIV_Playlist.Items.Clear();

        if(WavFileList != null) {

            for(int i = 0; i < WavFileList.GetLength(0); i++) {

                LIV_Playlist.Items.Add(WavFileList[i, 0]).SubItems.Add(WavFileList[i, 1]);
            }
        }

        Hide();
    }

    /// <summary>
    /// Keep the rows in WavFileList, then hide so the dialog can be reopened.
    /// </summary>
    private void BTN_Save_Click(object sender, EventArgs e) {

        // Reallocated to the current row count, so deleted rows vanish and an empty list saves as
        // 0×2.
        WavFileList = new string[LIV_Playlist.Items.Count, 2];

        for(int i = 0; i < LIV_Playlist.Items.Count; i++) {

            WavFileList[i, 0] = LIV_Playlist.Items[i].Text;
            WavFileList[i, 1] = LIV_Playlist.Items[i].SubItems[1].Text;
        }

        Hide();
    }

    private void DialogPlaylist_FormClosing(object sender, FormClosingEventArgs e) {

        // Same rebuild as Cancel, so closing through the frame also drops unsaved edits.
        LIV_Playlist.Items.Clear();

        if(WavFileList != null) {

            for(int i = 0; i < WavFileList.GetLength(0); i++) {

                LIV_Playlist.Items.Add(WavFileList[i, 0]).SubItems.Add(WavFileList[i, 1]);
            }
        }

        // Closing through the frame also discards edits and keeps the form for reuse; application
        // exit and shutdown close it.
        e.Cancel = e.CloseReason == CloseReason.UserClosing;
        Hide();
    }

}//Ende class DialogPlaylist

}//Ende namespace KonfigWerkzeug
