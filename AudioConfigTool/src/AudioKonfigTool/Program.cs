/*
 * Starts the audio configuration tool either as a Windows Forms GUI or as a console command,
 * depending on whether any command-line parameters were parsed. With no parameters, it installs
 * global exception handlers and runs the GUI form. With parameters, it attaches to or creates a
 * console, then runs one action: the first option found, checked in a fixed order (help, memfile,
 * firmware, testmode, voicecorder, infomem, infofw). Most options accept an optional trailing
 * ':comN' port, which is split off and passed to a Functions method, while the two info options
 * read raw reply bytes from the adapter and decode them here. The returned integer is the process
 * exit code.
 */
namespace AudioKonfigTool
{
    using KonfigWerkzeug;
    using System;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Holds the process entry point and the Win32 declarations it needs to give a Windows Forms
    /// process a console.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// AllocConsole and AttachConsole are called only in console mode, so that Console.Write
        /// output has a window to appear in; their return values are ignored.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError=true)]
        private static extern bool AllocConsole();
        [DllImport("kernel32", SetLastError=true)]
        private static extern bool AttachConsole(int dwProcessId);
        /// <summary>
        /// GetForegroundWindow and GetWindowThreadProcessId find the process that owns the active
        /// window, so the tool can tell whether that process is cmd.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();
        [DllImport("user32.dll", SetLastError=true)]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out int lpdwProcessId);
        /// <summary>
        /// Windows Forms needs the UI thread to run in a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static int Main(string[] Args)
        {
            CMDArguments arguments = null;
            // The exit code starts at 1 for failure; branches set it to 0 or to whatever a
            // Functions call returns.
            int intreturn = 1;
            try
            {
                // Parsing happens before a mode is chosen, so an ArgumentException from the parser
                // shows an error dialog and exits with 1 even when the tool is started from a
                // console.
                arguments = new CMDArguments(Args);
            }
            catch (ArgumentException)
            {
                Messages.ErrorDialog(Messages.ConsoleWrongCmdArgs);
                return intreturn;
            }
            if (arguments.Parameters.Count == 0)
            {
                // Handlers are registered before Application.Run. SetUnhandledExceptionMode must
                // be called before the first form is created, or it throws. CatchException sends
                // UI-thread exceptions to Application_ThreadException, and exceptions from other
                // threads reach CurrentDomain_UnhandledException.
                Application.ThreadException += new ThreadExceptionEventHandler(Program.Application_ThreadException);
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(Program.CurrentDomain_UnhandledException);
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new GUI());
            }
            else
            {
                IntPtr windowHandle;
                int processId;
                // When the foreground process is named cmd, the tool attaches to that console so
                // output appears in the calling window; otherwise a new console window is
                // allocated.
                windowHandle = GetForegroundWindow();
                GetWindowThreadProcessId(windowHandle, out processId);
                Process foregroundProcess = Process.GetProcessById(processId);
                if (foregroundProcess.ProcessName == "cmd")
                {
                    AttachConsole(foregroundProcess.Id);
                }
                else
                {
                    AllocConsole();
                }
                // One Functions instance serves the file and device options; the two info options
                // use the static members Functions.Usb and Functions.DeviceComPort instead.
                Functions functions = new Functions(true);
                // Options are tested in this order and only the first one present runs, so giving
                // both memfile and firmware performs only the memfile download.
                if (arguments["?"] == "true")
                {
                    Console.Write(Messages.ConsoleInformation);
                    intreturn = 0;
                }
                else if (arguments["memfile"] != null)
                {
                    string[] memfileParts = arguments["memfile"].Split(new char[] { ':' });
                    string memPath = arguments["memfile"];
                    // The port is taken from the last colon-separated part, because the path
                    // itself may contain a drive colon. For "C:\fw\a.mem:COM3" the parts are "C",
                    // "\fw\a.mem" and "COM3", so the port is "com3". A lone part is the path,
                    // even one such as "combined.mem".
                    if (memfileParts.Length > 1 && memfileParts[memfileParts.Length - 1].ToLower().StartsWith("com"))
                    {
                        string memPort = memfileParts[memfileParts.Length - 1].ToLower();
                        // Cuts the port and its separating colon from the end of the original,
                        // un-lowercased argument: for "C:\fw\a.mem:COM3" the port "com3" has 4
                        // characters, so 5 are removed, leaving "C:\fw\a.mem".
                        memPath = memPath.Substring(0, memPath.Length - (memPort.Length + 1));
                        intreturn = functions.DownloadMemFile(memPath, memPort);
                    }
                    else
                    {
                        // Without a trailing port, the whole argument is the path and an empty
                        // port string is passed.
                        intreturn = functions.DownloadMemFile(arguments["memfile"], "");
                    }
                }
                else if (arguments["firmware"] != null)
                {
                    string[] firmwareParts = arguments["firmware"].Split(new char[] { ':' });
                    string firmwarePath = arguments["firmware"];
                    // Splits path and port the same way as memfile; FlashFirmware always gets
                    // false as its second argument here.
                    if (firmwareParts.Length > 1 && firmwareParts[firmwareParts.Length - 1].ToLower().StartsWith("com"))
                    {
                        string firmwarePort = firmwareParts[firmwareParts.Length - 1].ToLower();
                        firmwarePath = firmwarePath.Substring(0, firmwarePath.Length - (firmwarePort.Length + 1));
                        intreturn = functions.FlashFirmware(firmwarePath, false, firmwarePort);
                    }
                    else
                    {
                        intreturn = functions.FlashFirmware(firmwarePath, false, "");
                    }
                }
                else if (arguments["testmode"] != null)
                {
                    string[] testmodeParts = arguments["testmode"].Split(new char[] { ':' });
                    // Unlike memfile and firmware, there is no length check, so a lone value
                    // starting with com, such as "COM4", becomes the port "com4"; any other value
                    // calls DeviceTest with an empty port.
                    if (testmodeParts[testmodeParts.Length - 1].ToLower().StartsWith("com"))
                    {
                        string portNumber = testmodeParts[testmodeParts.Length - 1].ToLower();
                        intreturn = functions.DeviceTest(portNumber);
                    }
                    else
                    {
                        intreturn = functions.DeviceTest("");
                    }
                }
                else if (arguments["voicecorder"] != null)
                {
                    string[] voicecorderParts = arguments["voicecorder"].Split(new char[] { ':' });
                    // Uses the same port rule as testmode.
                    if (voicecorderParts[voicecorderParts.Length - 1].ToLower().StartsWith("com"))
                    {
                        string voicecorderPort = voicecorderParts[voicecorderParts.Length - 1].ToLower();
                        intreturn = functions.ProgrammeVoiceCorder(voicecorderPort);
                    }
                    else
                    {
                        intreturn = functions.ProgrammeVoiceCorder("");
                    }
                }
                else if (arguments["infomem"] != null)
                {
                    byte[] memFileInfo;
                    string memFileName = "";
                    string[] infomemParts = arguments["infomem"].Split(new char[] { ':' });
                    // With an explicit port, the adapter is queried on that port. Without one, the
                    // query runs with an empty port only when Functions.DeviceComPort holds
                    // something other than the not-connected message; otherwise a connection error
                    // is logged and 1 is returned.
                    if (infomemParts[infomemParts.Length - 1].ToLower().StartsWith("com"))
                    {
                        string comPort = infomemParts[infomemParts.Length - 1].ToLower();
                        memFileInfo = Functions.Usb.getMemFileInfo(comPort);
                    }
                    else if (!string.IsNullOrEmpty(Functions.DeviceComPort) & !Functions.DeviceComPort.Equals(Messages.MSG_Not_Conn))
                    {
                        memFileInfo = Functions.Usb.getMemFileInfo("");
                    }
                    else
                    {
                        Console.Write(Messages.NewLine + "Can not connect to the programming adapter." + Messages.NewLine + "The mem file info could not be read." + Messages.NewLine);
                        // Each infomem and infofw outcome writes a timestamped, tab-separated
                        // status line through RWFile.WriteReturnFile.
                        RWFile.WriteReturnFile(System.DateTime.Now.ToString() + "\tINFOMEM = ERROR. Connection error" + Messages.NewLine);
                        return intreturn;
                    }
                    // A first byte equal to the error reply code means the adapter did not answer
                    // properly, and the exit code stays 1.
                    if (memFileInfo[0] == DFU_ReplyCodes.ERR)
                    {
                        Console.Write(Messages.NewLine + "Can not connect to the programming adapter."+ Messages.NewLine);
                        RWFile.WriteReturnFile(System.DateTime.Now.ToString() + "\tINFOMEM = ERROR. Connection problem" + Messages.NewLine);
                        return intreturn;
                    }
                    // The name starts at index 6, and zero bytes are skipped rather than ending
                    // it. For the bytes 'a', 0, 'b' from index 6, the name is "ab", shown as
                    // "ab.mem". A reply of six bytes or fewer gives an empty name and reports no
                    // mem file.
                    for (int i = 6; i < memFileInfo.Length; i++)
                    {
                        if (memFileInfo[i] != 0)
                        {
                            memFileName = memFileName + ((char)memFileInfo[i]);
                        }
                    }
                    if (memFileName != "")
                    {
                        intreturn = 0;
                        memFileName = memFileName + ".mem";
                        Console.Write(Messages.NewLine + "Mem file name on the programming adapter: " + memFileName + Messages.NewLine);
                        RWFile.WriteReturnFile(System.DateTime.Now.ToString() + "\tINFOMEM = OK. Mem file: " + memFileName + Messages.NewLine);
                    }
                    else
                    {
                        Console.Write(Messages.NewLine + "No mem file on the programming adapter." + Messages.NewLine);
                        RWFile.WriteReturnFile(System.DateTime.Now.ToString() + "\tINFOMEM = ERROR. N.A." + Messages.NewLine);
                    }
                }
                else if (arguments["infofw"] != null)
                {
                    byte[] settings;
                    string[] infofwParts = arguments["infofw"].Split(new char[] { ':' });
                    // Chooses the port the same way as infomem.
                    if (infofwParts[infofwParts.Length - 1].ToLower().StartsWith("com"))
                    {
                        string infofwPort = infofwParts[infofwParts.Length - 1].ToLower();
                        settings = Functions.Usb.getSettings(infofwPort);
                    }
                    else if (!string.IsNullOrEmpty(Functions.DeviceComPort) & !Functions.DeviceComPort.Equals(Messages.MSG_Not_Conn))
                    {
                        settings = Functions.Usb.getSettings("");
                    }
                    else
                    {
                        Console.Write(Messages.NewLine + "Can not connect to the programming adapter." + Messages.NewLine + "The firmware version could not be read." + Messages.NewLine);
                        RWFile.WriteReturnFile(System.DateTime.Now.ToString() + "\tFW = ERROR. N.A." + Messages.NewLine);
                        return intreturn;
                    }
                    // Replies shorter than the 7-byte settings reply are treated as errors. A
                    // leading 0x13 gets the connection message and any other value gets the
                    // version message.
                    if (settings.Length < DFU_ReplyCodes.DFU_Settings)
                    {
                        if (settings[0] == DFU_ReplyCodes.ERR)
                        {
                            Console.Write(Messages.NewLine + "Can not connect to the programming adapter." + Messages.NewLine);
                        }
                        else
                        {
                            Console.Write(Messages.NewLine + "The firmware version could not be read." + Messages.NewLine);
                        }
                        RWFile.WriteReturnFile(System.DateTime.Now.ToString() + "\tFW = ERROR. N.A." + Messages.NewLine);
                        return intreturn;
                    }
                    // One byte holds the version: the high nibble is the major number and the low
                    // nibble the minor. So 0x23 prints as "2.3" and 0x1A as "1.10".
                    byte versionByte = settings[6];
                    string firmwareVersion = (versionByte >> 4).ToString() + "." + (versionByte & 15).ToString();
                    if (firmwareVersion != "")
                    {
                        intreturn = 0;
                        Console.Write(Messages.NewLine + "Firmware version on the programming adapter: " + firmwareVersion + Messages.NewLine);
                        RWFile.WriteReturnFile(System.DateTime.Now.ToString() + "\tFW = OK. FW Vers.: " + firmwareVersion + Messages.NewLine);
                    }
                    else
                    {
                        Console.Write(Messages.NewLine + "Could not read the firmware version from the programming adapter." + Messages.NewLine);
                    }
                    if (intreturn != 0)
                    {
                        RWFile.WriteReturnFile(System.DateTime.Now.ToString() + "\tFW = ERROR. N.A." + Messages.NewLine);
                    }
                }
                else
                {
                    // No recognised option was given, so the usage error is printed and the exit
                    // code stays 1.
                    Console.Write(Messages.ConsoleWrongCmdArgs);
                }
            }
            return intreturn;
        }

        /// <summary>
        /// Writes the exception's full text, including its stack trace, to the console. This event
        /// only reports the exception, so the process can still terminate afterwards.
        /// </summary>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Console.WriteLine("Es ist ein Fehler aufgetreten!\n" + e.ExceptionObject.ToString());
        }

        /// <summary>
        /// Because Main sets CatchException mode, UI-thread exceptions arrive here, and the
        /// application keeps running after the message is written.
        /// </summary>
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Console.WriteLine("Es ist ein Fehler aufgetreten!\n" + e.Exception.ToString());
        }
    }
}
