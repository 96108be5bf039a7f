/*
 * Writes the thresholds, timing values and playlist flags from _ASG_Data as a fixed 256-byte
 * binary .dat file. The file holds a 17-byte header of levels, times and flags, then 63 bytes of
 * per-slot acknowledge and volume bits and 63 loop bytes. It ends with 113 trailing bytes whose
 * last is 0x90. The caller passes the file name, the dialog is shown only when that name is empty,
 * and Save_Path records the folder of the chosen file.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Text;

namespace AudioKonfigTool2
{
    class GEN_PICCONF
    {
        public ASG_Config _ASG_Data;
        public SaveFileDialog saveFileDialog1 = new SaveFileDialog();
        ASCIIEncoding enc = new ASCIIEncoding();
        public string Save_Path = "";

        public GEN_PICCONF(ASG_Config ASG_Data)
        {
            _ASG_Data = ASG_Data;
        }

        public void Save_Name_CLR()
        {
            saveFileDialog1.FileName = "";
        }

        public bool Save_Data(string FileName)
        {
            Stream fs = null;
            saveFileDialog1.InitialDirectory = @"c:\";
            saveFileDialog1.Filter = "dat files (*.dat)|*.dat";
            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.RestoreDirectory = true;
            saveFileDialog1.FileName = FileName;

            if(saveFileDialog1.FileName == "")
            {saveFileDialog1.ShowDialog();}

            if(saveFileDialog1.FileName != "")
            {
            // Set before the write starts, so it holds the chosen folder even when the write then
            // fails.
            Save_Path = Path.GetDirectoryName(saveFileDialog1.FileName);
                try 
		        {
                    if ((fs = saveFileDialog1.OpenFile()) != null)
			        {
                        using (fs)
                        {
                            // Both arrays must hold at least 6 bytes; a shorter one throws, and
                            // the method returns false.
                            fs.Write(_ASG_Data.ParamLowValue, 0, 6);
                            fs.Write(_ASG_Data.ParamHighValue, 0, 6);
                            fs.WriteByte(_ASG_Data.ParamTaccept);
                            fs.WriteByte(_ASG_Data.ParamTignore);
                            fs.WriteByte(0x00);
                            fs.WriteByte(_ASG_Data.AckCombination);
                            // Bits 0 to 4 hold EnOnlyPosEdge, EnAckAll, EnCommandBuffer,
                            // EnPreemptiveScheduling and EnPoti, and bit 7 is always set. For
                            // example, with only EnOnlyPosEdge and EnCommandBuffer true, flag is 1
                            // + 4 + 0x80 = 0x85.
                            int flag = Convert.ToInt16(_ASG_Data.EnOnlyPosEdge) + (Convert.ToInt16(_ASG_Data.EnAckAll) << 1) + (Convert.ToInt16(_ASG_Data.EnCommandBuffer) << 2) + (Convert.ToInt16(_ASG_Data.EnPreemptiveScheduling) << 3) + (Convert.ToInt16(_ASG_Data.EnPoti) << 4) + 0x80;
                            fs.WriteByte(Convert.ToByte(flag));
                            byte[] VPdetail = new byte[64];
                            byte[] VPdetail2 = new byte[64];
                            byte[] reserved = new byte[114];

                            for (int a = 1; a < 64; a++)
                            {
                                // EnAck goes into bit 0 and Volume is doubled into the bits above
                                // it, e.g. EnAck true with Volume 1 gives 3. A sum above 255 makes
                                // Convert.ToByte throw.
                                VPdetail[a] = Convert.ToByte( Convert.ToInt16(_ASG_Data.PlayListData[a].EnAck) + Convert.ToInt16(_ASG_Data.PlayListData[a].Volume) * 2);                        
                            }
                            // Index 0 of each array stays unused, so only slots 1 to 63 reach the
                            // file.
                            fs.Write(VPdetail, 1, 63);
                            for (int a = 1; a < 64; a++)
                            {
                                VPdetail2[a] = Convert.ToByte(_ASG_Data.PlayListData[a].Loop);
                            }
                            fs.Write(VPdetail2, 1, 63);

                            for (int i = 1; i < 114; i++)
                            {
                                reserved[i] = 0;
                            }
                            // Last of the 113 bytes written here, which brings the file to 17 + 63
                            // + 63 + 113 = 256 bytes.
                            reserved[113] =0x90;
                            fs.Write(reserved, 1, 113);

                            fs.Close();
                        }
		            }
		            return true;
		        }
	            catch (Exception ex)
		        {
		            MessageBox.Show("Error: Could not read file from disk. Original error: " + ex.Message);
                    return false;
		        }
	        }
	        return false;
        }
    }
}
