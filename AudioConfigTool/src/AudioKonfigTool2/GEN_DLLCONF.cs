/*
 * Writes a text build-configuration file with a fixed [Info] block, a [VPWaveList] of 63 prompt
 * entries taken from the playlist in _ASG_Data, a reserved-memory entry and a fixed
 * [VoiceMacroList]. The target name comes from saveFileDialog1, which keeps its name between
 * calls. Only the first call, made while that name is empty, shows the dialog, and later calls
 * overwrite the same file. Inactive playlist slots get a placeholder wav under Save_Path. The
 * reserved-memory entry names the .dat file with the same base name, the extension GEN_PICCONF
 * writes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Text;

namespace AudioKonfigTool2
{
    class GEN_DLLCONF
    {
        /// <summary>
        /// Read only in Save_Data, whose loop needs its PlayListData to hold entries at indices 1
        /// through 63.
        /// </summary>
        public ASG_Config _ASG_Data;
        public SaveFileDialog saveFileDialog1 = new SaveFileDialog();
        ASCIIEncoding enc = new ASCIIEncoding();
        /// <summary>
        /// Used only to build the placeholder path for inactive slots; it is public, so a caller
        /// can change it before calling Save_Data.
        /// </summary>
        public string Save_Path = @"C:\BuildIMG\WavSrc";

        public GEN_DLLCONF(ASG_Config ASG_Data)
        {
            _ASG_Data = ASG_Data;
        }

        public bool Save_Data()
        {
            StreamWriter sw = null;
            saveFileDialog1.InitialDirectory = @"c:\";
            saveFileDialog1.Filter = "cfg files (*.cfg)|*.cfg";
            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.RestoreDirectory = true;

            // The dialog appears only while no name is stored, and its result is not checked: a
            // cancelled dialog leaves the name empty, so nothing is written and the method returns
            // false.
            if (saveFileDialog1.FileName == "")
            {
                saveFileDialog1.ShowDialog();
            }

            if (saveFileDialog1.FileName != "")
            {
                try
                {
                    // ChangeExtension forces .cfg whatever the user typed, e.g. Proj1.txt becomes
                    // Proj1.cfg, and File.CreateText replaces any existing file of that name.
                    if ((sw = File.CreateText(Path.ChangeExtension(saveFileDialog1.FileName, ".cfg"))) != null)
                    {
                        using (sw)
                        {
                            sw.WriteLine("[Info]");
                            sw.WriteLine("DeviceID=18");
                            sw.WriteLine("ProjectDir=C:\\BuildIMG");
                            sw.WriteLine("BinDir=C:\\BuildIMG\\BinFiles");
                            sw.WriteLine("ResampleDIr=C:\\BuildIMG\\WavFiles");
                            sw.WriteLine("SourceFileSampleRate=8000");
                            sw.WriteLine("SourceFileBitsPerSample=16");
                            sw.WriteLine("IntMem=64");
                            sw.WriteLine("ClockConfigurationByte=0x27");
                            sw.WriteLine("ClockInputFrequency=6000000");
                            sw.WriteLine("MemFileName=C:\\BuildIMG\\Proj1.mem");
                            sw.WriteLine("VoicePromptsEncoding=0x64");
                            sw.WriteLine();
                            sw.WriteLine("[VPWaveList]");
                            // Slots run from 1 to 63, so index 0 of PlayListData is never written.
                            // Every slot yields exactly one line, which keeps the VW_ numbering
                            // contiguous.
                            for (int i = 1; i <= 63; i++)
                            {
                                if (_ASG_Data.PlayListData[i].Active)
                                {
                                    sw.WriteLine("VW_" + i + "=" + _ASG_Data.PlayListData[i].AudioFile);
                                }
                                else
                                {
                                    sw.WriteLine("VW_" + i + "=" + Save_Path + "\\stille_1sample.wav");
                                }
                            }
                            sw.WriteLine();
                            sw.WriteLine("[ReservedMemoryList]");
                            // Same folder and base name as the .cfg with the extension .dat, e.g.
                            // Proj1.cfg gives Proj1.dat.
                            sw.WriteLine("RM_1=" + Path.ChangeExtension(saveFileDialog1.FileName, ".dat") + " [0x1000, 0]");
                            sw.WriteLine();
                            sw.WriteLine("[VoiceMacroList]");
                            // The macro lines are written from constants and do not depend on
                            // _ASG_Data.
                            sw.WriteLine("VM_1=0x00,[0xB4,0x27,0x00,0xB8,0x00,0xC5,0xB8,0x01,0x44,0xB8,0x02,0x48,0xB8,0x03,0x00,0xB8,0x04,0x00]");
                            sw.WriteLine("VM_2=0x00,[0xB8,0x05,0x80,0xB8,0x06,0xC1,0xB8,0x07,0x00,0xB8,0x08,0x09,0xB8,0x09,0x00,0xB8,0x0B,0x00,0xB8,0x0C,0x00,0xB8,0x0D,0x00,0xB8,0x0F,0x00,0xB8,0x15,0x00,0xB8,0x17,0x01,0xB8,0x18,0xAB]");
                            sw.WriteLine("VM_3=0x00,[0xB8,0x19,0x0A,0xB8,0x1A,0x3F,0xB8,0x1B,0x00,0xB8,0x1C,0xCA,0xB8,0x1D,0x00,0xB8,0x1F,0xF0,0xB8,0x20,0x00,0xB8,0x21,0x00,0xB8,0x22,0x00,0xB8,0x23,0x00,0xB8,0x24,0x00,0xB8,0x25,0x00]");
                            sw.WriteLine("VM_4=0x00,[0xB8,0x26,0x00,0xB8,0x27,0x00,0xB8,0x28,0x00,0xB8,0x29,0x00,0xB8,0x2A,0x00,0xB8,0x2B,0x00,0xB8,0x2C,0x00,0xB8,0x2D,0x00,0xB8,0x2E,0x00,0xB8,0x2F,0x00]");
                            sw.WriteLine("VM_5=0x00,[0x12]");
                            sw.WriteLine("VM_6=0x01,[0xB4,0x27,0x00,0xB8,0x00,0xC5,0xB8,0x01,0x44,0xB8,0x02,0x48,0xB8,0x03,0x00,0xB8,0x04,0x00,0xB8,0x05,0x80,0xB8,0x06,0xC1,0xB8,0x07,0x00,0xB8,0x08,0x09,0xB8,0x09,0x00,0xB8,0x0B,0x00]");
                            sw.WriteLine("VM_7=0x01,[0xB8,0x0C,0x00,0xB8,0x0D,0x00,0xB8,0x0F,0x00,0xB8,0x15,0x00,0xB8,0x17,0x01,0xB8,0x18,0xAB,0xB8,0x19,0x0A,0xB8,0x1A,0x3F,0xB8,0x1B,0x00,0xB8,0x1C,0xCA,0xB8,0x1D,0x00,0xB8,0x1F,0xF0]");
                            sw.WriteLine("VM_8=0x01,[0xB8,0x20,0x00,0xB8,0x21,0x00,0xB8,0x22,0x00,0xB8,0x23,0x00,0xB8,0x24,0x00,0xB8,0x25,0x00,0xB8,0x26,0x00,0xB8,0x27,0x00,0xB8,0x28,0x00,0xB8,0x29,0x00,0xB8,0x2A,0x00,0xB8,0x2B,0x00]");
                            sw.WriteLine("VM_9=0x01,[0xB8,0x2C,0x00,0xB8,0x2D,0x00,0xB8,0x2E,0x00,0xB8,0x2F,0x00,0xFF]");

                            sw.Close();
                        }
                    }
                    // Reached only when opening and writing raised no exception. Any exception
                    // lands in the catch, which shows a message box and returns false instead.
                    return true;
                }
                catch (Exception a)
                {
                    MessageBox.Show("Error: Could not read file from disk. Original error: " + a.Message);
                    return false;
                }
            }
            return false;
        }

    }
}
