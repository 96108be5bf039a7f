/*
 * Audio configuration window: the playlist grid (PlaylistForm) and the parameters of the module
 * on one ASG_Config. Save writes the voice build configuration (.cfg, GEN_DLLCONF) and the
 * module's parameter file (.dat, GEN_PICCONF) with one base name, Print shows PRINT_Config's sheet
 * in a print preview, and Create MEM-File builds the mem file through ISD (ExtLib\ISD.dll) from
 * the sections of the saved .cfg.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace AudioKonfigTool
{
    public partial class AudiConfigTool : Form
    {
        internal ASG_Config _ASG_Data = new ASG_Config();
        internal PlaylistForm _Playlist;
        internal GEN_DLLCONF _DllConf;
        internal GEN_PICCONF _PicConf;
        internal GEN_MEMCONF _MemConf = new GEN_MEMCONF();
        internal PRINT_Config _Print;

        public AudiConfigTool()
        {
            InitializeComponent();
            _Playlist = new PlaylistForm(this, _ASG_Data);
            _Playlist.Location = new System.Drawing.Point(12, 12);
            Controls.Add(_Playlist);
            _DllConf = new GEN_DLLCONF(_ASG_Data);
            _PicConf = new GEN_PICCONF(_ASG_Data);
            _Print = new PRINT_Config(_ASG_Data);
            // The silence file for free inputs ships beside the program.
            _DllConf.Save_Path = Application.StartupPath;
            Param_Changed(this, EventArgs.Empty);
            saveItemsEn(false);
        }

        /// <summary>
        /// Enables saving when something changed.
        /// </summary>
        public void saveItemsEn(bool enable)
        {
            BTN_Save.Enabled = enable;
        }

        /// <summary>
        /// Unlocks the window's other controls once the grid row is valid.
        /// </summary>
        public void SetElements_Active()
        {
            PNL_Params.Enabled = true;
        }

        /// <summary>
        /// Locks the window's other controls while a grid row is invalid.
        /// </summary>
        public void SetElements_Inactive()
        {
            PNL_Params.Enabled = false;
        }

        /// <summary>
        /// Takes the parameter controls into ASG_Config: thresholds in 1.54 V steps, times in 10 ms
        /// steps, the ack combination plus 64 (PRINT_Config prints it minus 64) and the five flags.
        /// </summary>
        private void Param_Changed(object sender, EventArgs e)
        {
            for (int i = 0; i < 6; i++)
            {
                _ASG_Data.ParamLowValue[i] = Convert.ToByte(NUD_Low[i].Value / 1.54M);
                _ASG_Data.ParamHighValue[i] = Convert.ToByte(NUD_High[i].Value / 1.54M);
            }
            _ASG_Data.ParamTaccept = Convert.ToByte(NUD_Taccept.Value / 10);
            _ASG_Data.ParamTignore = Convert.ToByte(NUD_Tignore.Value / 10);
            _ASG_Data.AckCombination = Convert.ToByte(NUD_AckCombination.Value + 64);
            _ASG_Data.EnOnlyPosEdge = CHK_OnlyPosEdge.Checked;
            _ASG_Data.EnAckAll = CHK_AckAll.Checked;
            _ASG_Data.EnCommandBuffer = CHK_CommandBuffer.Checked;
            _ASG_Data.EnPreemptiveScheduling = CHK_PreemptiveScheduling.Checked;
            _ASG_Data.EnPoti = CHK_Poti.Checked;
            saveItemsEn(true);
        }

        /// <summary>
        /// Saves the .cfg and then the .dat with the same base name, as GEN_DLLCONF's
        /// [ReservedMemoryList] entry requires.
        /// </summary>
        internal bool Save()
        {
            _Playlist.EndValidateGrid();
            if (_DllConf.Save_Data() && _PicConf.Save_Data(Path.ChangeExtension(_DllConf.saveFileDialog1.FileName, ".dat")))
            {
                saveItemsEn(false);
                LBL_Status.Text = "Saved: " + Path.ChangeExtension(_DllConf.saveFileDialog1.FileName, ".cfg");
                return true;
            }
            return false;
        }

        private void BTN_Save_Click(object sender, EventArgs e)
        {
            Save();
        }

        private void BTN_Print_Click(object sender, EventArgs e)
        {
            _Playlist.EndValidateGrid();
            printPreviewDialog1.ShowDialog();
        }

        private void printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            _Print.PrintPage(sender, e, CMB_Compression.SelectedIndex, CMB_SampleRate.SelectedIndex);
        }

        private void BTN_MemFile_Click(object sender, EventArgs e)
        {
            // The mem file is built from the saved .cfg, so unsaved changes are saved first.
            if ((BTN_Save.Enabled || _DllConf.saveFileDialog1.FileName == "") && !Save())
                return;
            string MemFileName = _MemConf.Save_Data("");
            if (MemFileName != "")
                Create_MemFile(MemFileName);
        }

        /// <summary>
        /// Builds the mem file through ISD from the saved .cfg: EP3Init with the [Info] values,
        /// EP3CompressVoice per voice prompt of [VPWaveList], then EP3CreateDownloadFile2 with the
        /// prompts, the [ReservedMemoryList] files ("path [begin, size]") and the
        /// [VoiceMacroList] scripts ("number,[bytes]").
        /// </summary>
        internal bool Create_MemFile(string MemFileName)
        {
            Dictionary<string, List<string[]>> Sections = new Dictionary<string, List<string[]>>();
            List<string[]> Section = null;
            foreach (string Line in File.ReadAllLines(Path.ChangeExtension(_DllConf.saveFileDialog1.FileName, ".cfg")))
            {
                if (Line.StartsWith("["))
                    Sections[Line] = Section = new List<string[]>();
                else if (Line.Contains("="))
                    Section.Add(Line.Split(new char[] { '=' }, 2));
            }
            Func<string, string> Info = Key => Sections["[Info]"].Find(x => x[0] == Key)[1];
            string BinDir = Path.Combine(Path.GetTempPath(), "ISDBin");
            Directory.CreateDirectory(BinDir);

            List<ISD.AppVPEntry> VPs = new List<ISD.AppVPEntry>();
            List<ISD.AppVPEntry> RMs = new List<ISD.AppVPEntry>();
            List<ISD.AppVMEntry> VMs = new List<ISD.AppVMEntry>();
            try
            {
                ISD.CreateEP3();
                ISD.AppConfigStruct AppConfig = new ISD.AppConfigStruct();
                AppConfig.projectDir = Info("ProjectDir");
                AppConfig.resampleDir = Info("ResampleDIr");
                AppConfig.binDir = Info("BinDir");
                AppConfig.memFileName = MemFileName;
                AppConfig.cklCfg = Convert.ToByte(Info("ClockConfigurationByte"), 16);
                AppConfig.fclk = Convert.ToDouble(Info("ClockInputFrequency"));
                AppConfig.fs = Convert.ToDouble(Info("SourceFileSampleRate"));
                AppConfig.intMem = Convert.ToInt32(Info("IntMem"));
                IntPtr AppConfigPtr = ISD.CreatePtrToStruct(AppConfig);
                int Result = ISD.EP3Init(AppConfigPtr);
                ISD.ReleasePtrToStruct(AppConfigPtr);
                if (Result != 0)
                {
                    MessageBox.Show("Error: Could not initialize ISD.");
                    return false;
                }

                foreach (string[] Entry in Sections["[VPWaveList]"])
                {
                    ISD.AppVPEntry VP = new ISD.AppVPEntry();
                    VP.Num = Convert.ToInt32(Entry[0].Substring(3));
                    VP.WavFile = Entry[1];
                    VP.WavOut = Path.Combine(BinDir, Entry[0] + ".bin");
                    VP.CompName = CMB_Compression.Text;
                    VP.SRCode = CMB_SampleRate.SelectedIndex;
                    VP.CompType = CMB_Compression.SelectedIndex;
                    VP.MessageType = ISD.MT_WAV;
                    if (ISD.EP3CompressVoice(new StringBuilder(VP.WavFile), new StringBuilder(VP.WavOut), new StringBuilder(VP.CompName), ref VP.Size, VP.SRCode, VP.CompType) != 0)
                    {
                        MessageBox.Show("Error: Could not compress " + VP.WavFile);
                        return false;
                    }
                    VPs.Add(VP);
                }
                foreach (string[] Entry in Sections["[ReservedMemoryList]"])
                {
                    string[] Parts = Entry[1].Split('[', ',', ']');
                    ISD.AppVPEntry RM = new ISD.AppVPEntry();
                    RM.Num = Convert.ToInt32(Entry[0].Substring(3));
                    RM.WavFile = Parts[0].Trim();
                    RM.VPBeginAddress = Convert.ToUInt32(Parts[1].Trim(), 16);
                    RM.Size = Convert.ToUInt32(Parts[2].Trim(), 16);
                    RM.MessageType = ISD.MT_DAT;
                    RMs.Add(RM);
                }
                foreach (string[] Entry in Sections["[VoiceMacroList]"])
                {
                    string[] Parts = Entry[1].Split(new char[] { ',', '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
                    byte[] Script = new byte[Parts.Length - 1];
                    for (int i = 1; i < Parts.Length; i++)
                        Script[i - 1] = Convert.ToByte(Parts[i], 16);
                    ISD.AppVMEntry VM = new ISD.AppVMEntry();
                    VM.Num = Convert.ToInt32(Parts[0], 16);
                    VM.Tag = Entry[0];
                    VM.NumCmd = Script.Length;
                    VM.pVMScript = Marshal.AllocHGlobal(Script.Length);
                    Marshal.Copy(Script, 0, VM.pVMScript, Script.Length);
                    VMs.Add(VM);
                }
                Result = ISD.EP3CreateDownloadFile2((short)VPs.Count, VPs.ToArray(), (short)RMs.Count, RMs.ToArray(), (short)VMs.Count, VMs.ToArray());
                if (Result != 0)
                {
                    MessageBox.Show("Error: Could not create " + MemFileName);
                    return false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: Could not create the MEM-File. Original error: " + ex.Message);
                return false;
            }
            finally
            {
                foreach (ISD.AppVMEntry VM in VMs)
                    Marshal.FreeHGlobal(VM.pVMScript);
            }
            LBL_Status.Text = "MEM-File created: " + MemFileName;
            return true;
        }
    }
}
