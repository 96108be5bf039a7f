/*
 * Reads and writes the tool's plain-text project files, reads the default RM/VM configuration
 * text, and appends output to a return file in the application directory. GetProjectValues parses
 * the key=value layout that WriteProjectFile produces into a ProjectValues struct, keeping only
 * wave files that exist on disk. Every method catches its own exceptions and reports them through
 * Messages dialogs or output instead of throwing, so callers receive an empty string or a partly
 * filled struct after a failure.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace KonfigWerkzeug
{
    public class RWFile
    {
        //Path of the default RM and VM configuration file.
        private static string RMVMConfigurationFile = AppDomain.CurrentDomain.BaseDirectory + "Config_Files\\RM_VM_Default_Configuration";

        //Returns the value of the Default RM and VM Configuration file as string.
        public static string GetRMVMDefaultConfigurationContent()
        {
            // Stays empty when the file is missing or cannot be read, so callers get "" after the
            // error dialog.
            string defaultRMVMConfigurationFileContent = "";

            if (File.Exists(RMVMConfigurationFile))
            {
                try
                {
                    // Encoding.Default is the system's ANSI code page, matching the encoding the
                    // writers in this class use.
                    StreamReader sr = new StreamReader(RMVMConfigurationFile, System.Text.Encoding.Default);

                    defaultRMVMConfigurationFileContent = sr.ReadToEnd();
                    sr.Close();
                }
                catch
                {
                    Messages.ErrorDialog(Messages.FileIsCorrupt(RMVMConfigurationFile));
                }
            }
            else
            {
                Messages.ErrorDialog(Messages.FilesNotFound(RMVMConfigurationFile));
            }

            return defaultRMVMConfigurationFileContent;
        }

        //Returns a ProjectValues struct with all the ProjectFileValues and the wave file list in there.
        public static ProjectValues GetProjectValues(string ProjectFile)
        {
            // A default struct: if the file is missing or parsing fails, both ints stay 0 and all
            // three arrays stay null.
            ProjectValues PV = new ProjectValues();
            StreamReader sr = null;
            
            if (File.Exists(ProjectFile))
            {
                try
                {
                    sr = new StreamReader(ProjectFile, System.Text.Encoding.Default);
                    ArrayList WavFileListHelper1 = new ArrayList();
                    ArrayList WavFileListHelper2 = new ArrayList();
                    ArrayList RMListHelper = new ArrayList();
                    ArrayList VMListHelper = new ArrayList();
                    string ReadLine;
                    string missingFilePaths = "";

                    // Lines are matched by prefix only, so section headers such as "[WavFiles]"
                    // and blank lines fall through and are skipped. A matching line without '='
                    // throws IndexOutOfRangeException and lands in the catch below; for example
                    // "SampleRate=16000" yields 16000.
                    ReadLine = sr.ReadLine();
                    //Reads all lines from the project file, and writes the information in the struct and the arraylists
                    while (ReadLine != null)
                    {
                        if (ReadLine.StartsWith("SampleRate"))
                        {
                            PV.SampleRate = Convert.ToInt32(ReadLine.Split(Convert.ToChar("="))[1].Trim());
                        }
                        else if (ReadLine.StartsWith("CompType"))
                        {
                            PV.CompType = Convert.ToInt32(ReadLine.Split(Convert.ToChar("="))[1].Trim());
                        }
                        else if (ReadLine.StartsWith("WAV"))
                        {
                            WavFileListHelper1.Add(ReadLine.Split(Convert.ToChar("="))[1].Trim());
                        }
                        else if (ReadLine.StartsWith("RM"))
                        {
                            RMListHelper.Add(ReadLine.Split(Convert.ToChar("="))[1].Trim());
                        }
                        else if (ReadLine.StartsWith("VM"))
                        {
                            VMListHelper.Add(ReadLine.Split(Convert.ToChar("="))[1].Trim());
                        }
                        ReadLine = sr.ReadLine();
                    }
                    sr.Close();

                    // Each stored path is rebuilt from its directory and file name before the
                    // existence check. For example, "C:\a\b.wav" becomes "C:\a" + "\" + "b.wav".
                    for (int i = 0; i < WavFileListHelper1.Count; i++)
                    {
                        if (File.Exists(Path.GetDirectoryName((string)WavFileListHelper1[i]) + "\\" + Path.GetFileName((string)WavFileListHelper1[i])))
                        {
                            WavFileListHelper2.Add(WavFileListHelper1[i]);
                        }
                        else
                        {
                            // Missing paths are collected one per line and reported together in a
                            // single dialog later.
                            missingFilePaths += Path.GetDirectoryName((string)WavFileListHelper1[i]) + "\\" + Path.GetFileName((string)WavFileListHelper1[i]) + Messages.NewLine;
                        }
                    }
                    
                    // Each row holds the directory with a trailing backslash in column 0 and the
                    // bare file name in column 1. For example, "C:\a\b.wav" gives {"C:\a\",
                    // "b.wav"}.
                    PV.WavFileList = new string[WavFileListHelper2.Count, 2];
                    
                    for (int i = 0; i < WavFileListHelper2.Count; i++)
                    {
                        PV.WavFileList[i, 0] = Path.GetDirectoryName((string)WavFileListHelper2[i]) + "\\";
                        PV.WavFileList[i, 1] = Path.GetFileName((string)WavFileListHelper2[i]);
                    }

                    PV.ReservedMemoryList = new string[RMListHelper.Count];
                    for (int i = 0; i < RMListHelper.Count; i++)
                    {
                        PV.ReservedMemoryList[i] = (string)RMListHelper[i];
                    }

                    PV.VoiceMacroList = new string[VMListHelper.Count];
                    for (int i = 0; i < VMListHelper.Count; i++)
                    {
                        PV.VoiceMacroList[i] = (string)VMListHelper[i];
                    }

                    // The report comes after the struct is filled, so the existing wave files are
                    // still returned alongside the warning.
                    if (!string.IsNullOrEmpty(missingFilePaths))
                    {
                        Messages.ErrorDialog(Messages.FilesNotFound(missingFilePaths));
                    }
                }
                catch
                {
                    // sr is still null if the StreamReader constructor itself threw.
                    if (sr != null)
                        sr.Close();
                    Messages.ErrorDialog(Messages.FileIsCorrupt(ProjectFile));
                }
            }
            else
            {
                Messages.ErrorDialog(Messages.FilesNotFound(ProjectFile));
            }

            return PV;
        }

        public static void WriteProjectFile(string ProjectFile, string SampleRate, string CompType, string WavFiles, string ReservedMemories, string VoiceMacros)
        {
            // The three list arguments are inserted verbatim and are expected to be ready-made
            // "WAV=", "RM=" and "VM=" lines. Their headers start with "[", so GetProjectValues
            // ignores them when reading the file back.
            string FileContent =
                "[Info]" + Messages.NewLine +
                "SampleRate=" + SampleRate + Messages.NewLine +
                "CompType=" + CompType + Messages.NewLine + Messages.NewLine +
                "[WavFiles]" + Messages.NewLine + WavFiles + Messages.NewLine +
                "[ReservedMemoryList]" + Messages.NewLine + ReservedMemories + Messages.NewLine +
                "[VoiceMacroList]" + Messages.NewLine + VoiceMacros;

            try
            {
                // The false argument overwrites any existing file rather than appending to it.
                StreamWriter sw = new StreamWriter(ProjectFile, false, System.Text.Encoding.Default);
                sw.Write(FileContent);
                sw.Close();
            }
            catch
            {
                // Every write failure, including access errors, is reported with the
                // file-not-found message.
                Messages.ErrorDialog(Messages.FilesNotFound(ProjectFile));
            }
        }

        //Appends to the return file in the application directory.
        public static void WriteReturnFile(string Output)
        {
            string ReturnFilePath = AppDomain.CurrentDomain.BaseDirectory + "return.txt";
            

            try
            {
                // The true argument appends, so successive calls add their text one after another
                // with no separator.
                StreamWriter sw2 = new StreamWriter(ReturnFilePath, true, System.Text.Encoding.Default);
                sw2.Write(Output);
                sw2.Close();
            }
            catch
            {
                Messages.Output(true, "Error while writing the return file.", "");
            }
        }

        //Struct for saving the projectfile values: the wave file path and name, samplerate, comproutine, reserved memories and voice macros
        public struct ProjectValues
        {
            /// <summary>
            /// Holds the numeric value parsed from the "SampleRate=" line, or 0 if no such line was
            /// parsed.
            /// </summary>
            public int SampleRate;
            public int CompType;
            /// <summary>
            /// Has dimensions [n, 2], where n counts only the wave files that existed when the
            /// project was read.
            /// </summary>
            public string[,] WavFileList;
            public string[] ReservedMemoryList;
            public string[] VoiceMacroList;
        }
    }
}
