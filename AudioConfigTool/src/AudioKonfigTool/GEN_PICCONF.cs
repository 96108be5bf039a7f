/*
 * Writes the device parameters and the per-slot playlist flags from an ASG_Config into a binary
 * .dat file of fixed size. Save_Data takes a file name and shows the save dialog only when that
 * name is empty, then stores the target folder in Save_Path. The layout is 6 low bytes, 6 high
 * bytes, four single parameter bytes, one flag byte, then 63 ack/volume bytes, 63 loop bytes and
 * 113 reserved bytes. That adds up to 17 + 63 + 63 + 113 = 256 bytes.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.IO;

namespace AudioKonfigTool
{
    class GEN_PICCONF
    {

        /// <summary>
        /// Must provide ParamLowValue and ParamHighValue of at least 6 bytes each and PlayListData
        /// with at least 64 entries.
        /// </summary>
        public ASG_Config _ASG_Data = null;                     //Playlist Data

        /// <summary>
        /// Empty until a save has a file name; then it holds that file's folder.
        /// </summary>
        public String Save_Path = "";                           //Path of compiled binfiles

        public SaveFileDialog saveFileDialog1                   //config save dialog
               = new SaveFileDialog();

        private ASCIIEncoding enc = new ASCIIEncoding();

        /// <summary>
        /// Initialize ASG config Data
        /// </summary>
        /// <param name="ASG_Data"></param>
        public GEN_PICCONF(ASG_Config ASG_Data)
        {

            _ASG_Data = ASG_Data;
        }
        /// <summary>
        /// Empties the dialog's stored name; Save_Data replaces it with its own argument on each
        /// call.
        /// </summary>
        public void Save_Name_CLR()
        {
            saveFileDialog1.FileName = "";
        }


        /// <summary>
        /// Saves Gui confg in binary dat.file
        /// </summary>
        public bool Save_Data(string FileName)
        {

            Stream stream = null;

            saveFileDialog1.InitialDirectory = "c:\\";
            saveFileDialog1.Filter = "dat files (*.dat)|*.dat";
            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.RestoreDirectory = true;
            // The argument replaces any stored name, so "" always opens the dialog and a non-empty
            // name is written without asking.
            saveFileDialog1.FileName = FileName;
            if (saveFileDialog1.FileName == "")
            { saveFileDialog1.ShowDialog(); }



            if (saveFileDialog1.FileName != "")
            {
                // For example, "C:\\img\\cfg.dat" gives "C:\\img".
                Save_Path = Path.GetDirectoryName(saveFileDialog1.FileName);

                try
                {
                    //Open the file in WRITE mode
                    if ((stream = saveFileDialog1.OpenFile()) != null)
                    {
                        using (stream)
                        {
                        stream.Write(_ASG_Data.ParamLowValue,0,6);
                        // byte ParamHighValue
                        stream.Write(_ASG_Data.ParamHighValue,0,6);
                        //byte ParamTaccept
                        stream.WriteByte(_ASG_Data.ParamTaccept);
                        //byte ParamTignoreEqual
                        stream.WriteByte(_ASG_Data.ParamTignore);
                        //byte ParamLockIgnore
                        stream.WriteByte(0);
                        //byte AckCombination
                        stream.WriteByte(_ASG_Data.AckCombination);
                        //byte ParamConnect
                        int buffer = Convert.ToInt16(_ASG_Data.EnOnlyPosEdge)
                                 + (Convert.ToInt16(_ASG_Data.EnAckAll) << 1)
                                 + (Convert.ToInt16(_ASG_Data.EnCommandBuffer) << 2)
                                 + (Convert.ToInt16(_ASG_Data.EnPreemptiveScheduling) << 3)
                                 + (Convert.ToInt16(_ASG_Data.EnPoti) << 4)
                                 + 0x80;

                        // Bit 0 holds EnOnlyPosEdge, bit 1 EnAckAll, bit 2 EnCommandBuffer, bit 3
                        // EnPreemptiveScheduling and bit 4 EnPoti, and bit 7 is always set; with
                        // only EnAckAll and EnPoti true the byte is 0x02 + 0x10 + 0x80 = 0x92.
                        stream.WriteByte(Convert.ToByte(buffer));


                        //Write PlaylistData in PIC Format
                        byte[] AckEn = new byte[64];
                        // The slot arrays are indexed by slot number, so index 0 is left unused
                        // and each write starts at offset 1.
                        byte[] Loop = new byte[64];
                        byte[] Reserved = new byte[114];

                        for (int i = 1; i < 64; i++)
                        {
                            // EnAck goes in bit 0 and Volume is added times two; if the sum
                            // exceeds 255, Convert.ToByte throws and the catch below returns
                            // false.
                            AckEn[i] = Convert.ToByte(Convert.ToInt16(_ASG_Data.PlayListData[i].EnAck) + Convert.ToInt16(_ASG_Data.PlayListData[i].Volume) * 2);
                        }
                        stream.Write(AckEn,1,63);

                        for (int i = 1; i < 64; i++)
                        {
                            Loop[i] = Convert.ToByte(_ASG_Data.PlayListData[i].Loop);
                        }
                        stream.Write(Loop,1,63);

                        for (int i = 1; i < 114; i++)
                        {
                            Reserved[i] = 0;
                        }
                        // The final byte of the file is 0x90; the rest of the reserved block is
                        // zero.
                        Reserved[113] = 0x90;
                        stream.Write(Reserved,1,113);



                        stream.Close();
                        }
                    }

                    // Returns true once the stream has been written and closed.
                    return true;
                }
                catch (Exception ex)
                {
                    // Write or conversion errors are shown to the user and reported as false;
                    // bytes already written remain in the file.
                    MessageBox.Show("Error: Could not read file from disk. Original error: " + ex.Message);
                    return false;
                }
            }
            else
            {

                // Reached when the dialog was cancelled and no name is available.
                return false;
            }

        }

    }
}
