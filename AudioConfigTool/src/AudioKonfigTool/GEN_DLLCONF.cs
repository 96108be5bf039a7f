/*
 * Writes an INI-style text build configuration from the playlist held in the given ASG_Config,
 * with [Info], [VPWaveList], [ReservedMemoryList] and [VoiceMacroList] sections. Save_Data shows
 * the save dialog only while the dialog has no file name, so after the first successful choice
 * later calls reuse that name without asking. Each playlist slot from 1 to 63 becomes one VW_
 * line; inactive slots point to a silence file under Save_Path. The reserved-memory line names a
 * .dat file with the same base name as the .cfg.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.IO;

namespace AudioKonfigTool
{
    class GEN_DLLCONF
    {

        /// <summary>
        /// Save_Data reads PlayListData entries 1 to 63 from this object, so it must be non-null
        /// and hold at least 64 entries before saving.
        /// </summary>
        public ASG_Config _ASG_Data = null;                     //Playlist Data

        /// <summary>
        /// Kept as a field so the chosen FileName survives between calls; Save_Data prompts only
        /// while FileName is empty.
        /// </summary>
        public SaveFileDialog saveFileDialog1                                           //config save dialog
               = new SaveFileDialog();

        private ASCIIEncoding enc = new ASCIIEncoding();

        /// <summary>
        /// Directory prefixed to the silence file written for inactive slots; the caller can change
        /// it before calling Save_Data.
        /// </summary>
        public string Save_Path = "C:\\BuildIMG\\WavSrc";                               //default Path

        /// <summary>
        /// Initialize ASG config Data
        /// </summary>
        /// <param name="ASG_Data"></param>
        public GEN_DLLCONF(ASG_Config ASG_Data)
        {

            _ASG_Data = ASG_Data;
        }

        /// <summary>
        /// Saves the voice prompt build configuration in a cfg text file
        /// </summary>
        public bool Save_Data()
        {

            StreamWriter stream = null;

            // These settings are applied on every call, but FileName is not cleared, so a name
            // chosen earlier stays in effect.
            saveFileDialog1.InitialDirectory = "c:\\";
            saveFileDialog1.Filter = "cfg files (*.cfg)|*.cfg";
            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.RestoreDirectory = true;
            // If the user cancels, FileName stays empty and the method returns false below without
            // writing anything.
            if (saveFileDialog1.FileName == "")
            { saveFileDialog1.ShowDialog(); }



            if (saveFileDialog1.FileName != "")
            {

                try
                {
                    //Open the file in WRITE mode
                    if ((stream = File.CreateText(Path.ChangeExtension(saveFileDialog1.FileName, ".cfg"))) != null)
                    {
                        using (stream)
                        {
                         // The [Info] values are fixed text and take nothing from the playlist.
                         stream.WriteLine("[Info]");
                         stream.WriteLine("DeviceID=18");
                         stream.WriteLine("ProjectDir=C:\\BuildIMG");
                         stream.WriteLine("BinDir=C:\\BuildIMG\\BinFiles");
                         stream.WriteLine("ResampleDIr=C:\\BuildIMG\\WavFiles");
                         stream.WriteLine("SourceFileSampleRate=8000");
                         stream.WriteLine("SourceFileBitsPerSample=16");
                         stream.WriteLine("IntMem=64");
                         stream.WriteLine("ClockConfigurationByte=0x27");
                         stream.WriteLine("ClockInputFrequency=6000000");
                         stream.WriteLine("MemFileName=C:\\BuildIMG\\Proj1.mem");
                         stream.WriteLine("VoicePromptsEncoding=0x64");
                         stream.WriteLine();
                         stream.WriteLine("[VPWaveList]");
                         // Slot 0 is skipped, and every slot from 1 to 63 writes one line, so the
                         // list always has 63 numbered entries with no gaps; an active slot 5 with
                         // file "a.wav" gives "VW_5=a.wav".
                         for (int i = 1; i < 64; i++)
                         {
                             if (_ASG_Data.PlayListData[i].Active)
                             {
                                 stream.WriteLine("VW_" + i + "=" + _ASG_Data.PlayListData[i].AudioFile);
                             }
                             else
                             {
                                 // With the default Save_Path an inactive slot 7 gives
                                 // "VW_7=C:\\BuildIMG\\WavSrc\\stille_1sample.wav".
                                 stream.WriteLine("VW_"+i+"="+ Save_Path + "\\stille_1sample.wav");
                             }
                         }
                         stream.WriteLine();
                         stream.WriteLine("[ReservedMemoryList]");
                         // The .dat path comes from the dialog name, e.g. "C:\\out\\proj.cfg"
                         // gives "C:\\out\\proj.dat".
                         stream.WriteLine("RM_1=" + Path.ChangeExtension(saveFileDialog1.FileName, ".dat") + " [0x1000, 0]");
                         stream.WriteLine();
                         // The voice macro lines are fixed byte lists written unchanged on every
                         // save.
                         stream.WriteLine("[VoiceMacroList]");
                         stream.WriteLine("VM_1=0x00,[0xB4,0x27,0x00,0xB8,0x00,0xC5,0xB8,0x01,0x44,0xB8,0x02,0x48,0xB8,0x03,0x00,0xB8,0x04,0x00]");
                         stream.WriteLine("VM_2=0x00,[0xB8,0x05,0x80,0xB8,0x06,0xC1,0xB8,0x07,0x00,0xB8,0x08,0x09,0xB8,0x09,0x00,0xB8,0x0B,0x00,0xB8,0x0C,0x00,0xB8,0x0D,0x00,0xB8,0x0F,0x00,0xB8,0x15,0x00,0xB8,0x17,0x01,0xB8,0x18,0xAB]");
                         stream.WriteLine("VM_3=0x00,[0xB8,0x19,0x0A,0xB8,0x1A,0x3F,0xB8,0x1B,0x00,0xB8,0x1C,0xCA,0xB8,0x1D,0x00,0xB8,0x1F,0xF0,0xB8,0x20,0x00,0xB8,0x21,0x00,0xB8,0x22,0x00,0xB8,0x23,0x00,0xB8,0x24,0x00,0xB8,0x25,0x00]");
                         stream.WriteLine("VM_4=0x00,[0xB8,0x26,0x00,0xB8,0x27,0x00,0xB8,0x28,0x00,0xB8,0x29,0x00,0xB8,0x2A,0x00,0xB8,0x2B,0x00,0xB8,0x2C,0x00,0xB8,0x2D,0x00,0xB8,0x2E,0x00,0xB8,0x2F,0x00]");
                         stream.WriteLine("VM_5=0x00,[0x12]");
                         stream.WriteLine("VM_6=0x01,[0xB4,0x27,0x00,0xB8,0x00,0xC5,0xB8,0x01,0x44,0xB8,0x02,0x48,0xB8,0x03,0x00,0xB8,0x04,0x00,0xB8,0x05,0x80,0xB8,0x06,0xC1,0xB8,0x07,0x00,0xB8,0x08,0x09,0xB8,0x09,0x00,0xB8,0x0B,0x00]");
                         stream.WriteLine("VM_7=0x01,[0xB8,0x0C,0x00,0xB8,0x0D,0x00,0xB8,0x0F,0x00,0xB8,0x15,0x00,0xB8,0x17,0x01,0xB8,0x18,0xAB,0xB8,0x19,0x0A,0xB8,0x1A,0x3F,0xB8,0x1B,0x00,0xB8,0x1C,0xCA,0xB8,0x1D,0x00,0xB8,0x1F,0xF0]");
                         stream.WriteLine("VM_8=0x01,[0xB8,0x20,0x00,0xB8,0x21,0x00,0xB8,0x22,0x00,0xB8,0x23,0x00,0xB8,0x24,0x00,0xB8,0x25,0x00,0xB8,0x26,0x00,0xB8,0x27,0x00,0xB8,0x28,0x00,0xB8,0x29,0x00,0xB8,0x2A,0x00,0xB8,0x2B,0x00]");
                         stream.WriteLine("VM_9=0x01,[0xB8,0x2C,0x00,0xB8,0x2D,0x00,0xB8,0x2E,0x00,0xB8,0x2F,0x00,0xFF]");

                      
                         stream.Close();
                        }
                    }

                    

                     return true;
                }
                catch (Exception ex)
                {
                    // Any exception raised while creating or writing the file is shown to the user
                    // and turned into a false result instead of propagating; lines already written
                    // stay in the file.
                    MessageBox.Show("Error: Could not read file from disk. Original error: " + ex.Message);
                    return false;
                }
            }
            else
            {

                // Reached when the dialog was cancelled and no file name is available.
                return false;
            }

        }

    }
}
