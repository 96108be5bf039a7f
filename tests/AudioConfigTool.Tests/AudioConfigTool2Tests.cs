/*
 * Exercises the audio configuration tool end to end through its own window, with no user. Each
 * test builds the form from small WAV and MP3 files written to a per-test temporary folder, drives
 * its controls and playlist grid, and checks the configuration arrays, the grid's error texts, the
 * saved text file and the generated memory image. Modal dialogs are handled by a timer that pumps
 * alongside the call that opens them. Grid events that need real mouse input are raised by
 * reflection. The folder is created in the constructor and deleted in Dispose, so every test
 * starts from fresh files.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AudioKonfigTool2;
using Xunit;

namespace AudioConfigTool.Tests
{
    public class AudioConfigTool2Tests : IDisposable
    {
        /// <summary>
        /// A new GUID per test instance keeps parallel or repeated runs from sharing or deleting
        /// each other's files.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "act2_" + Guid.NewGuid().ToString("N"));
        readonly string wav, mp3, taggedMp3;
        /// <summary>
        /// Byte length of the tag put before the frames of the tagged MP3; tests skip this many
        /// bytes to compare the audio that should be stored without its tag.
        /// </summary>
        const int TagLen = 10 + 257;

        public AudioConfigTool2Tests()
        {
            Directory.CreateDirectory(dir);
            // 16-bit mono WAV, 16000 Hz, 1000 samples
            byte[] w = new byte[44 + 2000];
            System.Text.Encoding.ASCII.GetBytes("RIFF").CopyTo(w, 0);
            System.Text.Encoding.ASCII.GetBytes("WAVEfmt ").CopyTo(w, 8);
            // Writes the channel count, the sample rate and the bit depth into the header; the
            // 2000 data bytes then hold 1000 samples of 2 bytes. The whole file is 2044 bytes, the
            // figure the flash-size assertions use.
            w[22] = 1; BitConverter.GetBytes(16000).CopyTo(w, 24); w[34] = 16;
            for (int i = 44; i < w.Length; i++) w[i] = (byte)i;
            File.WriteAllBytes(wav = Path.Combine(dir, "tone.wav"), w);
            // MPEG-1 layer 3 frames, 44100 Hz, single channel; the second file behind an ID3v2 tag
            byte[] frames = Enumerable.Range(0, 3 * 417).Select(i => (byte)(i % 417 == 0 ? 0xFF : i % 417 == 1 ? 0xFB : i % 417 == 2 ? 0x90 : i % 417 == 3 ? 0xC0 : i)).ToArray();
            File.WriteAllBytes(mp3 = Path.Combine(dir, "plain.mp3"), frames);
            byte[] tag = new byte[TagLen];
            System.Text.Encoding.ASCII.GetBytes("ID3").CopyTo(tag, 0);
            tag[3] = 3; tag[8] = 2; tag[9] = 1;
            File.WriteAllBytes(taggedMp3 = Path.Combine(dir, "tagged.mp3"), tag.Concat(frames).ToArray());
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// The playlist grid is taken as the first child control of the embedded playlist form, so
        /// this breaks if that control order changes.
        /// </summary>
        static DataGridView Grid(AudiConfigTool tool)
        {
            return (DataGridView)tool.playlistForm1.Controls[0];
        }

        /// <summary>
        /// Argument i becomes the path of AudFiles[i + 1], so the first argument is input 1 and
        /// AudFiles[0] is left as it is; a null argument leaves that input without a file.
        /// Load_Grid must run after the paths are set, or the grid shows none of them.
        /// </summary>
        AudiConfigTool ToolWith(params string[] pathsByInput)
        {
            AudiConfigTool tool = new AudiConfigTool();
            for (int i = 0; i < pathsByInput.Length; i++)
                tool.AudFiles[i + 1].Path = pathsByInput[i];
            tool.playlistForm1.Load_Grid();
            return tool;
        }

        /// <summary>
        /// Runs act while modal windows are answered: the open dialog takes file, any other is
        /// closed. Returns the titles of the windows shown.
        /// </summary>
        static string Answering(Action act, string file = null)
        {
            string dialogs = "";
            // A Windows Forms timer ticks on the UI thread, and only while a message loop pumps.
            // The modal loop of ShowDialog inside act is what lets it run.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                {
                    // The exact type check skips derived combo boxes, so only a plain, still-empty
                    // box counts as the file-name field. An Open dialog whose box is already
                    // filled is left alone until a later tick.
                    ComboBox name = f.Controls.OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.Text == "");
                    if (f.Text != "Open")
                    {
                        // Titles are joined with no separator, so two "Open" dialogs would give
                        // "OpenOpen"; "" means no dialog appeared.
                        dialogs += f.Text;
                        f.Close();
                    }
                    else if (name != null)
                    {
                        dialogs += f.Text;
                        name.Text = file;
                        f.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
                    }
                }
            };
            timer.Start();
            // The timer is disposed even when act throws, so it cannot answer dialogs in a later
            // test.
            try { act(); }
            finally { timer.Dispose(); }
            return dialogs;
        }

        static void Raise(DataGridView grid, string method, EventArgs args)
        {
            // The protected On... handlers are invoked directly so the grid runs its event logic
            // without any real mouse or keyboard input.
            typeof(DataGridView).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { args });
        }

        static void ClickRowHeader(DataGridView grid, int row)
        {
            // Column -1 is the row header; clicking its centre selects the row as a user would.
            Rectangle r = grid.GetCellDisplayRectangle(-1, row, false);
            Raise(grid, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0));
        }

        [Fact]
        public void WindowControlsSetTheConfigurationAndRevalidateThePlaylist()
        {
            using (AudiConfigTool tool = ToolWith(wav, null, null, mp3))
            {
                DataGridView grid = Grid(tool);
                // Configuration area plus 2044 bytes of WAV plus 1251 bytes of MP3; the empty
                // inputs 2 and 3 add nothing.
                Assert.Equal(Configs.DefaultCfgSize() + 2044 + 3 * 417, tool.progressBar_Flash.Value);

                tool.checkBox_EnableGrouping.Checked = true;
                for (int i = 0; i < 6; i++)
                    tool.dataGridView_Signals.Rows[i].Cells["Group"].Value = (i == 0) ? "1" : "2";
                tool.dataGridView_Signals.Rows[2].Cells["SwitchOnLvl"].Value = "70";
                // Grid values "1" and "2" are stored as groups 0 and 1.
                Assert.Equal(new byte[] { 0, 1, 1, 1, 1, 1 }, tool.SigCfg.Select(s => s.Group));
                Assert.Equal(70, tool.SigCfg[2].SwitchOnLvl);
                // input 4 is signal 3 alone, inside group 2; input 5 would take signals of both groups
                Assert.Equal("", grid.Rows[1].Cells["BinaryInput"].ErrorText);
                grid.Rows[1].Cells["BinaryInput"].Value = "5";
                Assert.Equal("Input combination not possible with the current grouping!", grid.Rows[1].Cells["BinaryInput"].ErrorText);

                tool.numericUpDown_AckComb.Value = 1;
                Assert.Equal(1, tool.DevCfg[0].AckComb);
                // Choosing 1 as the acknowledge combination immediately marks the first row, which
                // already uses input 1.
                Assert.Equal("Input already used as acknowledge combination!", grid.Rows[0].Cells["BinaryInput"].ErrorText);

                Assert.False(grid.Columns["PlayOnce"].Visible);
                tool.comboBox_TriggerType.SelectedItem = "PERMANENT";
                // Selecting PERMANENT stores trigger mode 2 and shows the PlayOnce column, which
                // stays hidden for the default mode.
                Assert.Equal(2, tool.DevCfg[0].TriggerMode);
                Assert.True(grid.Columns["PlayOnce"].Visible);
            }
        }

        [Fact]
        public void SavedConfigurationOpensAsTheSame()
        {
            string cfg = Path.Combine(dir, "a.cfg");
            using (AudiConfigTool tool = ToolWith(wav, taggedMp3, wav))
            {
                tool.comboBox_TriggerType.SelectedItem = "PERMANENT";
                tool.numericUpDown_DebounceTime.Value = 20;
                // 0x0102030405 needs more than 32 bits, so the round trip also checks that the ID
                // is not cut to an int.
                tool.numericUpDown_ConfId.Value = 0x0102030405;
                tool.checkBox_EnableGrouping.Checked = true;
                for (int i = 0; i < 6; i++)
                    tool.dataGridView_Signals.Rows[i].Cells["Group"].Value = (i < 2) ? "1" : "2";
                Grid(tool).Rows[1].Cells["Loop"].Value = true;
                Grid(tool).Rows[2].Cells["Volume"].Value = "10";
                // The grid must validate before saving, so that its edits reach the configuration
                // arrays.
                Assert.True(tool.playlistForm1.EndValidateGrid(false));
                Assert.Equal(retType.OK, tool.SaveConfig(cfg));

                using (AudiConfigTool opened = new AudiConfigTool())
                {
                    Assert.Equal(retType.OK, opened.OpenConfig(cfg));
                    Assert.Equal(tool.DevCfg[0], opened.DevCfg[0]);
                    Assert.Equal(tool.SigCfg, opened.SigCfg);
                    // An input with no file is read back with an empty path rather than null, so
                    // null paths are compared as "".
                    Assert.Equal(tool.AudFiles.Select(a => a.Path ?? ""), opened.AudFiles.Select(a => a.Path));
                    Assert.Equal(tool.AudFiles.Select(a => a.Cfg), opened.AudFiles.Select(a => a.Cfg));
                    Assert.Equal("PERMANENT", opened.comboBox_TriggerType.Text);
                    Assert.Equal(0x0102030405, opened.numericUpDown_ConfId.Value);
                    Assert.True(opened.checkBox_EnableGrouping.Checked);
                    Assert.Equal(true, Grid(opened).Rows[1].Cells["Loop"].Value);
                    Assert.Equal(tool.progressBar_Flash.Value, opened.progressBar_Flash.Value);
                }
            }
        }

        [Theory]
        [InlineData(3, retType.ERR)]                   // a changed byte in the device record fails its CRC
        [InlineData(9, retType.ERR)]                   // and in a signal record
        [InlineData(0, retType.VERSION_UNSUPPORTED)]   // another file version
        public void OpenRefusesAChangedOrForeignFile(int line, retType expected)
        {
            string cfg = Path.Combine(dir, "a.cfg");
            using (AudiConfigTool tool = new AudiConfigTool())
            {
                Assert.Equal(retType.OK, tool.SaveConfig(cfg));
                string[] lines = File.ReadAllLines(cfg);
                lines[line] = (line == 0) ? "ASG-FILE-V.2.0.0" : "07" + lines[line].Substring(2);
                File.WriteAllLines(cfg, lines);
                // This change after saving must survive the failed open, showing that a refused
                // file leaves the current configuration untouched.
                tool.numericUpDown_DebounceTime.Value = 20;

                Assert.Equal(expected, tool.OpenConfig(cfg));
                Assert.Equal(20, tool.DevCfg[0].DebounceTime);
            }
        }

        [Fact]
        public void MemFileHoldsTheRecordsAndTheAudioAtTheirAddresses()
        {
            string mem = Path.Combine(dir, "a.mem");
            using (AudiConfigTool tool = ToolWith(wav, taggedMp3, wav))
            {
                Assert.True(tool.playlistForm1.EndValidateGrid(false));
                Assert.Equal(MemFileCreator.Errors.NONE, tool.CreateMemFile(mem));

                byte[] data = File.ReadAllBytes(mem);
                // The WAV used on inputs 1 and 3 is stored once and the tagged MP3 without its
                // tag, so the size matches a single copy of each file.
                Assert.Equal(Configs.DefaultCfgSize() + 2044 + 3 * 417, data.Length);
                Assert.Equal(Configs.GetAsByte(tool.DevCfg[0]), data.Take(16).ToArray());
                for (int r = 0; r < 1 + 6 + 64; r++)
                {
                    // Layout traced from the loop: r = 0 is the 16-byte device record at 0; r =
                    // 1..6 are 8-byte signal records at 16, 24, ... 56; r = 7..70 are 16-byte
                    // audio records from 64, e.g. r = 70 sits at 64 + 16 * 63 = 1072. The last
                    // byte of each record is a CRC-8 of the bytes before it.
                    int start = (r == 0) ? 0 : (r <= 6) ? 16 + 8 * (r - 1) : 64 + 16 * (r - 7);
                    int len = (r == 0 || r > 6) ? 16 : 8;
                    Assert.True(CrcFunctions.Crc8Check(data[start + len - 1], data.Skip(start).ToArray(), len - 1), "record " + r);
                }
                // Audio records 0 to 3 are at 64, 80, 96 and 112; record i belongs to input i.
                Configs.AudioConfig[] recs = Enumerable.Range(0, 4).Select(i => Configs.ParseAudCfg(data.Skip(64 + 16 * i).Take(16).ToArray())).ToArray();
                // Inputs 1 and 3 name the same file and point at the same data.
                Assert.Equal(recs[1].BaseAddr, recs[3].BaseAddr);
                Assert.Equal(File.ReadAllBytes(wav), data.Skip((int)recs[1].BaseAddr).Take((int)recs[1].Length).ToArray());
                Assert.Equal(File.ReadAllBytes(taggedMp3).Skip(TagLen), data.Skip((int)recs[2].BaseAddr).Take((int)recs[2].Length).ToArray());
            }
        }

        [Fact]
        public void MemFileCreatorRefusesAFileTooBigForTheFlash()
        {
            string big = Path.Combine(dir, "big.wav");
            // A file as large as the whole flash cannot fit next to the configuration records.
            using (FileStream fs = File.Create(big))
                fs.SetLength(MemFileCreator.c_FlashSizeBytes);
            Configs.AudioFile[] aud = Enumerable.Repeat(Configs.defaultAudFile, 64).ToArray();
            aud[1].Path = big;

            MemFileCreator creator = new MemFileCreator(new[] { Configs.defaultDevCfg }, Enumerable.Repeat(Configs.defaultSigCfg, 6).ToArray(), aud);
            Assert.Equal(MemFileCreator.Errors.MEMORY, creator.Create(Path.Combine(dir, "big.mem")));
        }

        [Theory]
        [InlineData("64", "0", "BinaryInput", "Only inputs between 0..63 are valid!")]
        [InlineData("1", "0", "BinaryInput", "Input already used! Please select a free one!")]
        [InlineData("4", "0", "BinaryInput", "Input already used as clear command buffer combination!")]
        [InlineData("3", "52", "Volume", "Given volume out of Range! Allowed range is [0dB : 51dB].")]
        [InlineData("3", "x", "Volume", "This is not a valid volume.")]
        public void PlaylistRefusesBadInputsAndVolumes(string input, string volume, string column, string error)
        {
            using (AudiConfigTool tool = ToolWith(wav, mp3))
            {
                DataGridView grid = Grid(tool);
                tool.checkBox_CmdBuf.Checked = true;
                // Reserves input 4 for clearing the command buffer, so a row can fail on that
                // rule; EndValidateGrid first confirms that the starting grid is valid.
                tool.numericUpDown_ClrCmdComb.Value = 4;
                Assert.True(tool.playlistForm1.EndValidateGrid(false));

                grid.Rows[1].Cells["BinaryInput"].Value = input;
                grid.Rows[1].Cells["Volume"].Value = volume;
                // The second row is edited; "1" collides with the first row's input.
                Assert.Equal(error, grid.Rows[1].Cells[column].ErrorText);
                Assert.False(tool.playlistForm1.EndValidateGrid(false));
            }
        }

        [Fact]
        public void AudioFilesHeldOpenForReadingAreLoadedCheckedAndWritten()
        {
            // Another reader sharing only reading keeps the files from being opened for writing,
            // as a read-only file would (root ignores the read-only permission here).
            string mem = Path.Combine(dir, "a.mem");
            // FileShare.Read lets other readers in but refuses any opener that asks for write
            // access, so the tool must open the audio files for reading only.
            using (new FileStream(wav, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (new FileStream(taggedMp3, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                AudiConfigTool tool = null;
                // An empty result means no error dialog appeared while the files were loaded.
                Assert.Equal("", Answering(() => tool = ToolWith(wav, taggedMp3)));
                using (tool)
                {
                    Assert.Equal(new[] { "", "" }, Enumerable.Range(0, 2).Select(r => Grid(tool).Rows[r].Cells["FileName"].ErrorText));
                    Assert.Equal(Configs.DefaultCfgSize() + 2044 + 3 * 417, tool.progressBar_Flash.Value);
                    Assert.True(tool.playlistForm1.EndValidateGrid(false));
                    Assert.Equal(MemFileCreator.Errors.NONE, tool.CreateMemFile(mem));
                }
            }
            byte[] data = File.ReadAllBytes(mem);
            // The tagged MP3 is the last audio in the image, so its frames without the tag fill
            // its final 1251 bytes.
            Assert.Equal(File.ReadAllBytes(taggedMp3).Skip(TagLen), data.Skip(data.Length - 3 * 417));
        }

        [Fact]
        public void MemFileTakesAudioFilesWithAMixedCaseExtension()
        {
            string mixedWav = Path.Combine(dir, "Tone.Wav"), mixedMp3 = Path.Combine(dir, "Plain.Mp3");
            File.Copy(wav, mixedWav);
            File.Copy(mp3, mixedMp3);
            using (AudiConfigTool tool = ToolWith(mixedWav, mixedMp3))
            {
                Assert.True(tool.playlistForm1.EndValidateGrid(false));
                Assert.Equal(MemFileCreator.Errors.NONE, tool.CreateMemFile(Path.Combine(dir, "a.mem")));
            }
        }

        [Theory]
        [InlineData("64", "Only inputs between 0..63 are valid!")]
        [InlineData("x", "Only digits are allowed!")]
        public void AddAfterAnInputOutOfRangeTakesTheFileAndKeepsTheError(string input, string error)
        {
            using (AudiConfigTool tool = ToolWith(wav))
            {
                DataGridView grid = Grid(tool);
                grid.Rows[0].Cells["BinaryInput"].Value = input;
                // Clicking the SetFile button cell opens the Open dialog, which is answered with
                // the MP3 path.
                Assert.Equal("Open", Answering(() => Raise(grid, "OnCellContentClick", new DataGridViewCellEventArgs(grid.Columns["SetFile"].Index, 0)), mp3));

                Assert.Equal(mp3, grid.Rows[0].Cells["AudioFile"].Value);
                // Choosing a file keeps the earlier input error instead of clearing it, so the
                // grid still fails validation.
                Assert.Equal(error, grid.Rows[0].Cells["BinaryInput"].ErrorText);
                Assert.False(tool.playlistForm1.EndValidateGrid(false));
            }
        }

        [Fact]
        public void DeletingARowWhoseFileIsGoneRemovesTheRow()
        {
            using (AudiConfigTool tool = ToolWith(wav, mp3))
            {
                DataGridView grid = Grid(tool);
                File.Delete(mp3);
                // The file of row 1 is removed before its row header is clicked, so deleting the
                // row must not need the file on disk.
                ClickRowHeader(grid, 1);

                // The grid keeps two rows, the second now empty, and input 2 loses its path.
                Assert.Equal(new object[] { wav, null }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["AudioFile"].Value));
                Assert.Null(tool.AudFiles[2].Path);
                Assert.True(tool.playlistForm1.EndValidateGrid(false));
            }
        }
    }
}
