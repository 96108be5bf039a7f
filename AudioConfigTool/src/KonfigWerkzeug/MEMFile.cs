using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

namespace KonfigWerkzeug
{
    /// <summary>
    /// This class is used to create and export mem file and everything that is related to,
    /// </summary>
    public class MEMFile
    {
        /// <summary>
        /// Maximum number of audio files in a mem file.
        /// </summary>
        public static int MaxNumAudioFiles = 64;

        /// <summary>
        /// Maximum size of a mem file.
        /// </summary>
        public static int MaxMemFileSize = 2096128;

        private static string TempPath = Path.GetTempPath();
        private static string TempWavDir = "TempWav";
        private static string TempBinDir = "TempBin";

        /// <summary>
        /// The delegate for accessing the gui thread (statusbox output).
        /// </summary>
        internal delegate void AccessFormDelegate(object[] Args);
        internal static event AccessFormDelegate AccessForm;

        // ********************************************************************************
        // Method for creating mem file
        // ********************************************************************************
        /// <summary>
        /// This function creates and export a mem file.
        /// </summary>
        /// <param name="WavList"> String representation of wav files to add to the mem file. </param>
        /// <param name="SampleRate"> Sample rate of the audio coding. </param>
        /// <param name="CompType"> The type of the audio coding. </param>
        /// <param name="CompName"> The name of the audio coding. </param>
        /// <param name="MemFile"> The path of the mem file to create. </param>
        /// <param name="ReservedMemoryList"> List of the ranges to reserve within the mem file. </param>
        /// <param name="VoiceMacroList"> List of macros to add to the device. </param>
        public static void CreateMemFile(string[,] WavList, int SampleRate, int CompType, string CompName, string MemFile, string[] ReservedMemoryList, string[] VoiceMacroList)
        {
            // The status box gets the starting notice before any check runs, so a failure message
            // from a later step always follows it.
            AccessForm(new object[] { "UpdateStatusBox", Messages.Creating });

            // Temp folders are created and emptied first so stale .bin files from an earlier run
            // cannot be picked up by the download file step.
            if (CheckTemporaryDirectories() == false)
            {
                return;
            }
            // The library must be initialised with the output path and sample rate before any file
            // is compressed, because compression runs through that same library state.
            if (Init(MemFile, SampleRate) == false)
            {
                return;
            }
            
            // One entry per playlist row; row column 0 is the folder and column 1 is the file
            // name, joined with no separator, so column 0 must end in a path separator.
            AppVPEntry[] menuMessages = new AppVPEntry[WavList.GetLength(0)];
            
            for (int i = 0; i < WavList.GetLength(0); i++)
            {
                menuMessages[i].Num = i;
                menuMessages[i].WavFile = WavList[i, 0] + WavList[i, 1];
                // Output name is the ".bin" file CompressVoice writes, e.g. "bell.wav" becomes
                // "bell.bin" in the bin temp folder.
                menuMessages[i].WavOut = TempPath + TempBinDir + "\\" + WavList[i, 1].Replace(".wav", ".bin");
                menuMessages[i].CompName = CompName;
                // A failed compression shows a dialog inside CompressVoice and returns 0, so the
                // entry is still added with size 0 and the loop carries on.
                menuMessages[i].Size = CompressVoice(WavList[i, 0] + WavList[i, 1], CompName, CompType);
                menuMessages[i].SRCode = 3;
                menuMessages[i].CompType = CompType;
            }

            int ReservedMemLength = ReservedMemoryList.Length;
            AppVPEntry[] ReservedMessages = new AppVPEntry[ReservedMemLength];

            for (int i = 0; i < ReservedMemLength; i++)
            {
                // Swaps the last three characters of the file name for "bin", so this assumes a
                // three-letter extension.
                ReservedMessages[i].CompName = TempPath + TempBinDir + "\\" +  Path.GetFileName(ReservedMemoryList[i]).Remove(Path.GetFileName(ReservedMemoryList[i]).Length - 3) + "bin";
                ReservedMessages[i].CompType = CompType;
                ReservedMessages[i].Num = i;
                ReservedMessages[i].Size = 0;
                ReservedMessages[i].SRCode = 3;
                ReservedMessages[i].WavFile = ReservedMemoryList[i];
            }
            // Each entry is classified by its extension; a name matching none of the four keeps
            // size 0 and the default message type.
            for (int i = 0; i < ReservedMemLength; i++)
            {
                if (ReservedMemoryList[i].EndsWith(".nul") == true)
                {
                    // A ".nul" entry holds "begin,size" in 4096-byte blocks; the decimal before
                    // the last comma is the begin block and the text after it is the size.
                    string line = ReservedMessages[i].WavFile;
                    string subString = line.Substring(line.LastIndexOf(","));
                    // Begin is counted in 4096-byte blocks, e.g. "3,2" gives begin 3 * 4096 =
                    // 12288.
                    ReservedMessages[i].VPBeginAddress = (4096 * GetDec(line, (Math.Abs(subString.Length - line.Length))));
                    line = subString;
                    // The size digits sit between the comma and ".nul", e.g. ",2.nul" gives 2 * 4096.
                    ReservedMessages[i].Size = (4096 * GetDec(line.Substring(1), line.Length - 5));
                    ReservedMessages[i].WavFile = "0" + ReservedMessages[i].WavFile.Substring(1);
                    // The file name is cleared so no data is read for a reserved range; only begin
                    // and size are passed on.
                    ReservedMessages[i].WavFile = "";
                    ReservedMessages[i].MessageType = 0;
                }
                if (ReservedMemoryList[i].EndsWith(".wav") == true)
                {
                    try
                    {
                        ReservedMessages[i].MessageType = 32;
                        ReservedMessages[i].CompName = CompName;
                        ReservedMessages[i].Size = CompressVoice(ReservedMessages[i].WavFile, CompName, CompType);
                        ReservedMessages[i].WavOut = TempPath + TempBinDir + "\\" + Path.GetFileName(ReservedMessages[i].WavFile).Replace(".wav", ".bin");

                    }
                    catch
                    {
                        AccessForm(new object[] { "UpdateStatusBox", Messages.FilesNotFound(ReservedMessages[i].WavFile) + Messages.CreatingMemFailed });
                        Messages.ErrorDialog(Messages.FilesNotFound(ReservedMessages[i].WavFile) + Messages.CreatingMemFailed);
                        return;
                    }
                }
                if (ReservedMemoryList[i].EndsWith(".dat") == true)
                {

                    try
                    {
                        FileInfo FileInfoCalc = new FileInfo(ReservedMemoryList[i]);
                        uint length = Convert.ToUInt32(FileInfoCalc.Length);
                        // Rounds the file length up to whole 4096-byte blocks, e.g. 5000 bytes
                        // gives ((4999 / 4096) + 1) * 4096 = 8192. A zero-length file wraps the
                        // unsigned subtraction and also yields 4096 * 1048576 bytes truncated to
                        // uint, i.e. 0.
                        ReservedMessages[i].Size = (((length - 1) / 4096) + 1) * 4096;
                        ReservedMessages[i].MessageType = 4;
                    }
                    catch
                    {
                        AccessForm(new object[] { "UpdateStatusBox", Messages.FilesNotFound(ReservedMessages[i].WavFile) + Messages.CreatingMemFailed });
                        Messages.ErrorDialog(Messages.FilesNotFound(ReservedMessages[i].WavFile) + Messages.CreatingMemFailed);
                        return;
                    }
                }
                if (ReservedMemoryList[i].EndsWith(".msg") == true)
                {
                    // A message block always takes exactly one 4096-byte block.
                    ReservedMessages[i].Size = 4096;
                    ReservedMessages[i].WavFile = "0" + ReservedMessages[i].WavFile.Substring(1);
                    ReservedMessages[i].MessageType = 64;
                    ReservedMessages[i].WavFile = "";
                }
            }
            int MacroCmdIndex = 0;
            int KeyMacroIndex = 0;
            int countLines = VoiceMacroList.Length;
            AppVMEntry[] KeyMacros = new AppVMEntry[countLines];

            for (int i = 0; i < countLines; i++)
            {
                // Read line
                string OneLine = VoiceMacroList[i];
                // Macro lines start with a decimal macro number before the first comma; a line
                // with no comma is only the macro number and has no command.
                string subString = OneLine.Contains(",") ? OneLine.Substring(OneLine.IndexOf(",")) : "";

                KeyMacros[i].Num = Convert.ToInt32(GetDec(OneLine, (Math.Abs(subString.Length - OneLine.Length))));
                // Lines are grouped by macro number; the command counter restarts at 0 whenever
                // the number changes, so lines of one macro must be adjacent.
                if (KeyMacros[i].Num != KeyMacroIndex)
                {
                    MacroCmdIndex = 0;
                    KeyMacroIndex = KeyMacros[i].Num;
                }
                // The tag pads with a single "0", so macro 12 becomes "VM_012".
                KeyMacros[i].Tag = "VM_0" + KeyMacroIndex;
                KeyMacros[i].NumCmd = MacroCmdIndex++;
                OneLine = subString;
                // The first "0x" token is the command byte; exactly two hex digits are read after
                // it. A line without one keeps command and data 0.
                subString = OneLine.Contains("0x") ? OneLine.Substring(OneLine.IndexOf("0x")) : null;
                if (subString != null)
                {
                    KeyMacros[i].Cmd = Convert.ToByte(GetHex(subString.Substring(2), 2));
                    OneLine = subString.Substring(4);

                    // The second "0x" token is the data byte; a line without one gets data 0.
                    if (OneLine.Contains("0x"))
                    {
                        subString = OneLine.Substring(OneLine.IndexOf("0x"));
                    }

                    if (OneLine.Contains("0x"))
                    {
                        KeyMacros[i].Data = Convert.ToInt32(GetHex(subString.Substring(2), 2));
                    }
                    else
                    {
                        KeyMacros[i].Data = 0;
                    }
                }
            }

            try
            {   
                // The first call is made with playlist entries only; the second adds reserved
                // ranges and macros to produce the full image.
                EP3Import.EP3CreateDownloadFile(WavList.GetLength(0), menuMessages);
                EP3Import.EP3CreateDownloadFile2(WavList.GetLength(0), menuMessages, ReservedMemLength, ReservedMessages, countLines, KeyMacros);
            }
            catch (Exception ex)
            {
                // A missing native library is reported by name; any other exception is treated as
                // bad input.
                if (ex is DllNotFoundException)
                {
                    AccessForm(new object[] { "UpdateStatusBox", Messages.RessourceFileIsMissing("EP3.dll/libsndfile.dll") + Messages.CreatingMemFailed });
                    Messages.ErrorDialog(Messages.RessourceFileIsMissing("EP3.dll/libsndfile.dll") + Messages.CreatingMemFailed);
                }
                else
                {
                    AccessForm(new object[] { "UpdateStatusBox", Messages.CreatingMemInvalidParams + Messages.CreatingMemFailed });
                    Messages.ErrorDialog(Messages.CreatingMemInvalidParams + Messages.CreatingMemFailed);
                }
                return;
            }

            // Written straight to the form's text box rather than through AccessForm, so this line
            // assumes it runs on the GUI thread.
            GUI.F_GUI.TXB_Status.AppendText(Messages.CreatingMemSuccess(MemFile));
        }

        // ********************************************************************************
        // Method for initializing input
        // ********************************************************************************
        /// <summary>
        /// This function initializes the mem file creation process, given an output path and name of the mem file to create and the sample rate to use at the audio codings.
        /// </summary>
        /// <param name="MemFile">The path of the mem file to create.</param>
        /// <param name="SampleRate">The sample rate to use at the audio coding.</param>
        /// <returns>The success of the initialization.</returns>
        private static bool Init(string MemFile, int SampleRate)
        {
            AppConfig ProgInf = default(AppConfig);

            ProgInf.ProjectDir = Path.GetDirectoryName(MemFile);
            ProgInf.ResampleDir = TempPath + TempWavDir;
            ProgInf.BinDir = TempPath + TempBinDir;
            ProgInf.MemFileName = MemFile;

            // The clock passed to the library is 2048 times the sample rate, e.g. 8000 Hz gives
            // 16384000.
            ProgInf.Fclk = 2048 * SampleRate;
            ProgInf.Fs = SampleRate;
            ProgInf.IntMem = 8;
            CEP3 EP3Prog = new CEP3();
            try
            {
                EP3Import.EP3Init(ref EP3Prog, ref ProgInf);
            }
            catch (Exception ex)
            {
                if(ex is DllNotFoundException)
                {
                    AccessForm(new object[] { "UpdateStatusBox", Messages.RessourceFileIsMissing("EP3.dll/libsndfile.dll") + Messages.CreatingMemFailed });
                    Messages.ErrorDialog(Messages.RessourceFileIsMissing("EP3.dll/libsndfile.dll") + Messages.CreatingMemFailed);
                    return false;
                }
                else
                {
                    AccessForm(new object[] { "UpdateStatusBox", Messages.CreatingMemInvalidParams + Messages.CreatingMemFailed });
                    Messages.ErrorDialog(Messages.CreatingMemInvalidParams + Messages.CreatingMemFailed);
                    return false;
                }

            }
            return true;
        }
          
        // ********************************************************************************
        // Method for compressing wav files
        // ********************************************************************************
        /// <summary>
        /// This function compresses a wav file with a given compression type.
        /// </summary>
        /// <param name="WavFilePath">File Path of the Wav file to compress.</param>
        /// <param name="CompName">The name of the compression type to use.</param>
        /// <param name="CompType">The number of the compression type to use</param>
        private static uint CompressVoice(string WavFilePath, string CompName, int CompType)
        {
            uint voiceMessageLength = 0;
            try
            {
                // The compressed file is written as "<name>.bin", the WavOut name built by the
                // caller.
                EP3Import.EP3CompressVoice(WavFilePath, TempPath + TempBinDir + "\\" + Path.GetFileName(WavFilePath).Replace(".wav", ".bin"), CompName, out voiceMessageLength, 3, CompType);
            }
            catch(Exception ex) 
            {
                if (ex is DllNotFoundException)
                {
                    Messages.ErrorDialog(Messages.RessourceFileIsMissing("EP3.dll/libsndfile.dll"));
                }
                else
                {
                    Messages.ErrorDialog(Messages.CreatingMemInvalidParams);
                }
            }
            return voiceMessageLength;
        }

        /// <summary>
        /// This function returns the dec value of a given string part.
        /// </summary>
        /// <param name="ByteString"> The token to convert</param>
        /// <param name="Length"> The length of the token to convert </param>
        /// <returns> token value in decimal </returns>
        private static uint GetDec(string ByteString, int Length)
        {
            // Reads Length characters from the start of the string as decimal digits; non-digit
            // characters are not rejected and give wrong values.
            int Offset;
            uint Output = 0;
            Offset = 48;
            for (int i = 0; i < Length; i++)
            {
                // 48 is the character code of '0', so each character becomes its digit value.
                Output = Output * 10 + Convert.ToUInt32(ByteString[i] - Offset);
            }
            return Output;
        }

        /// <summary>
        /// This function returns the hex value of a given string part.
        /// </summary>
        /// <param name="ByteString"> The token to convert </param>
        /// <param name="Length"> The length of the token to convert </param>
        /// <returns> token value in hex </returns>
        private static uint GetHex(string ByteString, int Length)
        {
            int Offset;
            uint Output = 0;
            // Characters up to '9' are digits, up to 'F' upper-case letters, anything above
            // lower-case; no other characters are checked.
            for (int i = 0; i < Length; i++)
            {
                if (ByteString[i] <= '9')
                {
                    Offset = '0';
                }
                else if (ByteString[i] <= 'F')
                {
                    Offset = ('A' - 0xA);
                }
                else
                {
                    Offset = ('a' - 0xA);
                }
                Output = Output * 16 + Convert.ToUInt32(ByteString[i] - Offset);
            }
            return Output;
        }


        /// <summary>
        /// This function checks the temp directories in the systems temp environment.
        /// </summary>
        /// <returns>The success of the check.</returns>
        private static bool CheckTemporaryDirectories()
        {
            if (Directory.Exists(TempPath + TempWavDir) == false)
            {
                try
                {
                    Directory.CreateDirectory(TempPath + TempWavDir);
                }
                catch 
                {
                    AccessForm(new object[] { "UpdateStatusBox", Messages.TempDirNotCreated(TempPath + TempWavDir) + Messages.CreatingMemFailed });
                    Messages.ErrorDialog(Messages.TempDirNotCreated(TempPath + TempWavDir) + Messages.CreatingMemFailed);
                    return false;
                }
            }
            if (Directory.Exists(TempPath + TempBinDir) == false)
            {
                try
                {
                    Directory.CreateDirectory(TempPath + TempBinDir);
                }
                catch 
                {
                    AccessForm(new object[] { "UpdateStatusBox", Messages.TempDirNotCreated(TempPath + TempBinDir) + Messages.CreatingMemFailed });
                    Messages.ErrorDialog(Messages.TempDirNotCreated(TempPath + TempBinDir) + Messages.CreatingMemFailed);
                    return false;
                }
            }
            // Files that cannot be deleted are skipped silently, so a locked old file can remain
            // in the folder.
            if (Directory.Exists(TempPath + TempWavDir) == true)
            {
                foreach (string File in Directory.GetFiles(TempPath + TempWavDir))
                {
                    try
                    {
                        System.IO.File.Delete(File);
                    }
                    catch
                    {
                    }
                }
            }
            if (Directory.Exists(TempPath + TempBinDir) == true)
            {
                foreach (string File in Directory.GetFiles(TempPath + TempBinDir))
                {
                    try
                    {
                        System.IO.File.Delete(File);
                    }
                    catch
                    {
                    }
                }
            }
            return true;
        }
    }
}
