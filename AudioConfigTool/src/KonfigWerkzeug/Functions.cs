/*
 * Runs the device operations of a configuration tool over a USB serial adapter: firmware flashing,
 * memory-file download, voice corder programming, self-test and settings transfer. All of them
 * share the static USBManager in Usb, the mode flag IsConsole and the port name in DeviceComPort,
 * which the constructor sets up. In GUI mode the constructor starts the adapter's monitor thread,
 * and operations mostly pause monitoring before they touch the device and resume it with
 * ContinueMonitoring afterwards. In console mode the constructor scans for the port once, and
 * operations append a timestamped result line through RWFile.WriteReturnFile. Form updates are
 * raised through the AccessForm event, and the Call_ methods start some operations on new threads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using COM.ALVEDEX.FLASHMANAGER;

namespace KonfigWerkzeug
{
    /// <summary>
    /// Usb, IsConsole and DeviceComPort are static, so constructing a second instance replaces the
    /// adapter and the mode for every instance; disp and tempComPort belong to each instance.
    /// </summary>
    public class Functions
    {
        #region Member

        /// <summary>
        /// A new adapter is created by each constructor call; every operation below reaches the
        /// device through it.
        /// </summary>
        public static USBManager Usb;
        private Display disp = new Display();
        /// <summary>
        /// Set once per constructor call and read by every operation to choose between GUI updates
        /// with monitoring and console output with a return file.
        /// </summary>
        private static bool IsConsole;
        /// <summary>
        /// Holds either a port name, Messages.MSG_Not_Conn when no device was found, or "Aborted"
        /// after the user cancels CableSelectComPort; several methods compare it against these
        /// markers.
        /// </summary>
        public static string DeviceComPort;

        #region Delegate Functions

        /// <summary>
        /// Handlers receive an array whose first element is a command string such as
        /// "UpdateFunctionCtrl", "EnableProgBar" or "UpdateStatusBox", followed by that command's
        /// arguments.
        /// </summary>
        internal delegate void AccessFormDelegate(object[] Args);
        internal delegate void AccessPBarDelegate(Object[] Args);

        #endregion  /* Delegate Functions */

        /// <summary>
        /// Raised without a null check, so a handler must be attached before an operation raises it
        /// in GUI mode, and before a failed settings transfer in any mode.
        /// </summary>
        internal static event AccessFormDelegate AccessForm;
        #endregion /* Member */

        #region Constructors

        /// <summary>
        /// The mode is fixed here. GUI mode hands port discovery to the monitor thread. Console
        /// mode scans once and then releases the port, leaving only the name or MSG_Not_Conn in
        /// DeviceComPort for the later operations.
        /// </summary>
        public Functions(bool _IsConsole)
        {
            IsConsole = _IsConsole;

            Usb = new USBManager();
            if (!IsConsole)
            {
                Usb.ThreadStart();
            }
            else
            {
                DeviceComPort = Usb.findDevicePort("scan ...");
                Usb.CloseActivePort();
            }
        }

        #endregion  /* Constructors */

        #region Call Functions

        /// <summary>
        /// Runs synchronously on the caller's thread and uses the library flasher in FlashDevice,
        /// not the lpcprog path of the FlashFirmware method below.
        /// </summary>
        public void Call_FlashFirmware(string FlashFile, bool IsRestore)
        {
            FlashDevice(FlashFile, IsRestore);
        }

        /// <summary>
        /// Set by FlashDevice and read by firm_FlashStatusChanged, so the status handler must
        /// belong to the same instance that started the flash.
        /// </summary>
        string tempComPort = string.Empty;

        /// <summary>
        /// Stops monitoring completely by closing the active port and aborting the monitor thread,
        /// so that nothing else uses the serial port while the library flasher works. Any exception
        /// from Abort is ignored, so a missing or stopped thread does not prevent the flash.
        /// </summary>
        public void FlashDevice(string flashFile, bool isRestore)
        {
            Usb.CloseActivePort();
            
            try
            {
                Usb.ConnStatThread.Abort();
            }
            catch(Exception ex)
            { 
            
            }

            // Restore mode takes the port on which the device reappears after the user unplugs and
            // replugs it. A plain flash reuses the port the adapter already knows.
            if (isRestore)
            {
                DeviceComPort = CableSelectComPort();
                tempComPort = DeviceComPort;
                // An aborted or failed port search has told the user already, as in FlashFirmware;
                // monitoring goes on.
                if (DeviceComPort.Equals("Aborted") || DeviceComPort.Equals(Messages.MSG_Not_Conn))
                {
                    Usb.ThreadStart();
                    return;
                }
            }
            else
            {
                tempComPort = Usb._ComPort_Id;
            }

            // Repeated after the port choice so that the port and the monitor are released again
            // right before the flasher is created with tempComPort.
            Usb.CloseActivePort();

            try
            {
                Usb.ConnStatThread.Abort();
            }
            catch(Exception ex)
            { 
            
            }

            // Baud rate and oscillator are parsed from string constants on each call; a constant
            // that is not an integer makes int.Parse throw before anything is flashed.
            FlashFirmware firm = new FlashFirmware(flashFile, tempComPort, int.Parse(Constants.PARAM_FLASHBAUD), int.Parse(Constants.PARAM_OSCILLATOR), Constants.ComportBitRate);
            // Both handlers are attached before StartFlashProgress, so progress and the final
            // status message reach the display and the adapter.
            firm.FlashStatusChanged += new FlashFirmware.StatusChangingHandler(firm_FlashStatusChanged);
            firm.PercentageChanged += new FlashFirmware.PercentageChangingHandler(firm_PercentageChanged);
            // If the first attempt throws, the port is opened once and released again, and the
            // monitor thread is started and stopped, before a single retry. A second failure
            // prints advice and starts monitoring again.
            try
            {
                firm.StartFlashProgress(); 
            }
            catch (Exception ex)
            {
                // The SerialPort is built from the port name alone, so openPort receives it with
                // the class's default settings.
                Usb.openPort(new SerialPort(tempComPort));
                Usb.ThreadStart();
                Usb.CloseActivePort();
                try
                {
                    Usb.ConnStatThread.Abort();
                }
                catch(Exception Ex)
                { 
                
                }

                try
                { 
                firm.StartFlashProgress();
                }
                catch(Exception exc)
                {
                    disp.display_status("PORT Exception occured: Please try the following:");
                    disp.display_status(Environment.NewLine);
                    disp.display_status("1. Start the restore progress again and connect the USB device to another port.");
                    disp.display_status(Environment.NewLine);
                    Usb.ThreadStart();
                }
            }
        }        

        /// <summary>
        /// Shows progress only in GUI mode. Maximum is fixed at 100, so pa.Percentage() must stay
        /// between 0 and 100, or the ProgressBar throws ArgumentOutOfRangeException.
        /// </summary>
        void firm_PercentageChanged(object sender, COM.ALVEDEX.FLASHMANAGER.CustomEventArgs.PercentageChangedArgs pa)
        {
            if (!IsConsole)
            {
                GUI.F_GUI.PRB_Progress.Visible = true;
                GUI.F_GUI.PRB_Progress.Maximum = 100;
                GUI.F_GUI.PRB_Progress.Value = pa.Percentage();
                GUI.F_GUI.LBL_Pct.Text = pa.Percentage().ToString() + "%";
            }
        }

        void firm_FlashStatusChanged(object sender, COM.ALVEDEX.FLASHMANAGER.CustomEventArgs.StatusChangedArgs sa)
        {
            // Every status message is shown on its own line before its text is inspected.
            disp.display_status(sa.Message());
            disp.display_status(Environment.NewLine);

            // Status is read from the message text: any message containing "completed" sets the
            // adapter's port to tempComPort and restarts monitoring, and any containing "fail"
            // marks the device as disconnected and restarts monitoring, which finds the device
            // again. These GUI updates run in console mode too.
            if (sa.Message().ToLower().Contains("completed"))
            {
                GUI.F_GUI.LBL_Pct.Text = string.Empty;
                GUI.F_GUI.PRB_Progress.Visible = false;
                GUI.F_GUI.PRB_Progress.Value = 0;
                Usb.SetPortParameters(tempComPort);
                Usb.ThreadStart();
            }
            else if (sa.Message().ToLower().Contains("fail"))
            {
                GUI.F_GUI.TSL_Left.Text = "Disconnected";
                GUI.F_GUI.TSL_Left.ForeColor = Color.Red;
                GUI.F_GUI.LBL_Pct.Text = string.Empty;
                Usb.ThreadStart();
            }
        }


        /// <summary>
        /// Call the Functions to flash a device. 
        /// </summary>
        /// <param name="FlashFile"> Relative path of the .hex file. </param>
        /// <returns> 1 if Flash not successfull or the device isn't connected. else 0 </returns>
        public int FlashFirmware(string FlashFile, bool IsRestore, string ManualCom)
        {
            //0 --> Okey, all went fine
            //1 --> Something went wrong, an error occured
            byte returnValue = 1;

            // Steps run in a fixed order: extension check, port detection, file and lpcprog
            // checks, two flash attempts, reset, then the firmware read-back in console mode. Each
            // early exit re-enables the GUI controls and returns 1. returnValue becomes 0 only in
            // the console branch after the version is read, so GUI callers get 1 even after a
            // successful flash.
            Messages.Output(IsConsole, Messages.FlashStartHeader + Messages.TimeStamp, "");
            #region Check File Opened
            // The extension is compared case-insensitively, so "fw.HEX" and "fw.bin" pass, while
            // "fw.txt" or a name without an extension returns 1.
            if ((Path.GetExtension(FlashFile).ToLower().Equals(".hex") == false)&&(Path.GetExtension(FlashFile).ToLower().Equals(".bin") == false))
            {
                Messages.Output(IsConsole, Messages.WrongFile(".hex/.bin"), "Error");
                
                AccessForm_UpdateFunctionCtrl(true);
                if (IsConsole)
                    RWFile.WriteReturnFile((System.DateTime.Now) + "\tFLASH = Hex file not valid" + Messages.NewLine);
                return returnValue;
            }
            #endregion /* Check File Opened */

            #region Detect UsbCable

            // An empty ManualCom starts detection. A given one is uppercased, so "com5" becomes
            // "COM5", and set on the adapter without any pause in monitoring.
            if (string.IsNullOrEmpty(ManualCom))
            {
                if (IsRestore)
                { //We have to do something special, because PA and USB-Cable are going into bootloadermode and reappear as new devices

                    // CableSelectComPort returns "Aborted", MSG_Not_Conn or the single new port
                    // name, and each case is handled by the branches below.
                    DeviceComPort = CableSelectComPort();
                    if (DeviceComPort.Equals("Aborted")) //User aborted or some wrong messageboxes
                    {
                        AccessForm_UpdateFunctionCtrl(true);
                        disp.display_status("clear");
                        if (IsConsole)
                            RWFile.WriteReturnFile((System.DateTime.Now) + "\tFLASH = ERROR. Connection problem" + Messages.NewLine);
                        return returnValue;
                    }
                    else if (DeviceComPort.Equals(Messages.MSG_Not_Conn))
                    {
                        Messages.Output(IsConsole, Messages.FlashFailed, "");
                        AccessForm_UpdateFunctionCtrl(true);
                        disp.display_status("clear");
                        if (IsConsole)
                            RWFile.WriteReturnFile((System.DateTime.Now) + "\tFLASH = ERROR. Connection problem" + Messages.NewLine);
                        return returnValue;
                    }
                    else if ((IsConsole == false) && !GUI.F_GUI.TSL_Right.Text.Equals("scan ...") && !Usb.HoldMonitoringWaiter())
                    {
                        Messages.Output(IsConsole, Messages.CantConnectToPa, "Error");

                        Usb.ContinueMonitoring();
                        AccessForm_UpdateFunctionCtrl(true);
                        disp.display_status("clear");
                        return returnValue;
                    }
                    else if (!Usb.HoldMonitoringWaiter())
                    {
                        Usb.ContinueMonitoring();
                        AccessForm_UpdateFunctionCtrl(true);
                        disp.display_status("clear");
                        if (IsConsole)
                            RWFile.WriteReturnFile((System.DateTime.Now) + "\tFLASH = ERROR. Connection problem" + Messages.NewLine);
                        return returnValue;
                    }
                }
                else if (IsConsole == false)
                {
                    DeviceComPort = Usb._ComPort_Id;
                    if (!Usb.HoldMonitoringWaiter())
                    {
                        Messages.Output(IsConsole, Messages.CantConnectToPa, "Error");

                        Usb.ContinueMonitoring();
                        AccessForm_UpdateFunctionCtrl(true);
                        disp.display_status("clear");
                        return returnValue;
                    }
                } 
            }
            else
            { 
                DeviceComPort = ManualCom.ToUpper();
                Usb.SetManualPort(DeviceComPort);
            }
            #endregion /* Detect USB-Cable */

            // Catches the console case where the constructor's scan found nothing and no manual
            // port was given.
            if (IsConsole && (DeviceComPort.Equals(Messages.MSG_Not_Conn)))
            {
                Messages.Output(IsConsole, (Messages.NoConnection + Messages.FlashFailed), "Error");
                RWFile.WriteReturnFile((System.DateTime.Now) + "\tFLASH = ERROR. Connection problem" + Messages.NewLine);
                AccessForm_UpdateFunctionCtrl(true);
                disp.display_status("clear");
                return returnValue;
            }

            #region Check File Exists
            if (!File.Exists(FlashFile))
            {

                Messages.Output(IsConsole, (Messages.FilesNotFound(FlashFile) + Messages.FlashFailed), "Error");

                if (IsConsole)
                    RWFile.WriteReturnFile((System.DateTime.Now) + "\tFLASH = ERROR. Hex file not found" + Messages.NewLine);
                    
                Usb.ContinueMonitoring();
                AccessForm_UpdateFunctionCtrl(true);
                disp.display_status("clear");
                return returnValue;
            }

            // lpcprog is looked up under includes\ in the application base directory, joined with
            // a Windows path separator.
            if (!File.Exists(AppDomain.CurrentDomain.BaseDirectory + "includes\\lpcprog.exe"))
            {
                Messages.Output(IsConsole, (Messages.RessourceFileIsMissing("lpcprog.exe") + Messages.FlashFailed), "Error");

                if (IsConsole)
                    RWFile.WriteReturnFile((System.DateTime.Now) + "\tFLASH = ERROR. The ressource file \'lpcprog.exe\' is missing" + Messages.NewLine);

                Usb.ContinueMonitoring();
                AccessForm_UpdateFunctionCtrl(true);
                disp.display_status("clear");
                return returnValue;
            }
            #endregion /* Check File Exists */

            Messages.Output(IsConsole, Messages.Flashing, "");
            #region Flash Firmware
            // Display receives "restore mode" or "flash mode" before the run; the methods pass
            // "clear" to it when they finish or give up.
            if (IsRestore)
                disp.display_status("restore mode");
            else
                disp.display_status("flash mode");

            disp.display_status(Messages.InsertNewLine);

            // In the arguments, the file path is quoted so that a path with spaces stays one
            // argument, e.g. -debug5 -control "C:\fw dir\a.hex" COM5 followed by the baud and
            // oscillator constants.
            ISPWrapper ispWrapper = new ISPWrapper();

            /* -debug5 = output Debug information (4+1)
             * -control = Flags erase failures as errors (1)
             * COM-Port
             * 38400 = COM-Speed (default - lpcprog)
             * 10000 = OSCFreq (default - lpcprog)
             */
            ispWrapper.SetArguments("-debug5 -control " + '"' + FlashFile + '"' + " " + DeviceComPort + " " + Constants.PARAM_FLASHBAUD + " " + Constants.PARAM_OSCILLATOR);

            // Pumps pending window messages once before the blocking loop, so the form can
            // repaint; skipped in console mode.
            if (!IsConsole) Application.DoEvents();
            AccessForm_EnableProgBar(true);
            int isp = 0;
            // At most two attempts, and only a return of 2 causes a retry. Any other value ends
            // the loop. For example, 2 then 0 gives success, and 2 then 2 reaches the "can't
            // start" branch.
            for (int flash = 0; flash < 2; flash++)
            {
                isp = ispWrapper.Flash(IsConsole);
                // ispWrapper.Flash may return before the external process exits. Polling here keeps
                // the port from being reused while lpcprog still holds it.
                while (!ispWrapper.Process.HasExited)
                {
                    System.Threading.Thread.Sleep(3);
                }

                // A fixed 2-second pause follows every attempt, the last one included, before the
                // result is judged.
                System.Threading.Thread.Sleep(2000);
                if (isp != 2)
                {
                    break;
                }
            }
            // isp 0 means flashed, 2 means the process could not start twice, and any other value
            // is treated as a connection problem that closes the port.
            if (isp == 0)
            {
                Messages.Output(IsConsole, Messages.ResetDevice, "");
                if (IsRestore)
                {
                    // After a restore the device sits on the port found by CableSelectComPort, so
                    // the adapter is pointed there before the reset.
                    Usb.SetPortParameters(DeviceComPort);
                }
                #region Reset Device
                // In GUI mode a 1-second wait precedes UpdateInfo, so the device info is refreshed
                // after the reset.
                if (Usb.resetDevice())
                {
                    if (!IsConsole)
                    {
                        System.Threading.Thread.Sleep(1000);
                        Usb.UpdateInfo("");
                    }

                    #region Firmware Check
                    if (IsConsole)
                    {
                        // The reply must hold at least DFU_ReplyCodes.DFU_Settings bytes. Byte 6
                        // packs the version as two nibbles, e.g. 0x23 gives major 2 and minor 3,
                        // which is logged as "2.3".
                        byte[] fw_status = Usb.getSettings("");
                        if(fw_status.Length < DFU_ReplyCodes.DFU_Settings)
                        {
                            Messages.Output(IsConsole, Messages.FWUpdatefailed, "");

                            RWFile.WriteReturnFile((System.DateTime.Now) + "\tFLASH = ERROR. Can not read FW version" + Messages.NewLine);
                            return 1;
                        }
                        byte fwVersion = fw_status[6];
                        int fwMajor = fwVersion >> 4;
                        object FW;
                        FW = fwMajor + "." + (fwVersion & 0x0F);
                        Messages.Output(IsConsole,  Messages.FWUpdateSuccess, "");
                        returnValue = 0;
                        #region RWData
                        if (FW.ToString() != "")
                        {
                            RWFile.WriteReturnFile((System.DateTime.Now) + "\tFLASH = OK. FW: " + FW + Messages.NewLine);
                        }
                        else
                            RWFile.WriteReturnFile((System.DateTime.Now) + "\tFLASH = ERROR. Can not read FW version" + Messages.NewLine);

                        #endregion /* RWData */
                    }
                    #endregion /* Firmware Check */

                }
                else
                {
                    //Timeout because Device is restarts
                    System.Threading.Thread.Sleep(1000);
                    // A failed reset only reports the failure; returnValue stays 1 and the cleanup
                    // below still runs.
                    Messages.Output(IsConsole, Messages.FlashFailed, "Error");

                }
                #endregion /* Reset Device */
            }
            else if (isp == 2)
            {
                Messages.Output(IsConsole, Messages.NewLine + "can't start the flash process, check the connection and try again." + Messages.NewLine, "");
                if (IsConsole)
                    RWFile.WriteReturnFile((System.DateTime.Now) + "\tFLASH = ERROR. Can not start the flash process" + Messages.NewLine);
            }
            else
            {
                // Any isp value other than 0 or 2 closes the adapter's port before the cleanup.
                Usb.CloseActivePort();
                if (IsConsole)
                    RWFile.WriteReturnFile((System.DateTime.Now) + "\tFLASH = ERROR. Connection problem" + Messages.NewLine);
            }

            // Every GUI outcome that reaches this point resumes monitoring. The console early
            // return on a short firmware reply skips this cleanup.
            if (!IsConsole)
            {
                Usb.ContinueMonitoring();
            }
            #endregion /* Flash Firmware */

            // Re-enables the controls, hides the progress bar and clears the display for every
            // outcome that gets this far.
            AccessForm_UpdateFunctionCtrl(true);
            AccessForm_EnableProgBar(false);
            disp.display_status("clear");
            return returnValue;
        }

        /// <summary>
        /// Call the Functions to download a memfile. Casts it to DownloadMemFile and handles with threads
        /// </summary>
        /// <param name="MemFile"> Relative path of the .mem file. </param>
        public void Call_DownloadMemFile(string MemFile)
        {
            //PA will be erased and afterwards be supplied with the mempackage.

            Thread thr_Download = new Thread(() => DownloadMemFile(MemFile, ""));
            // Controls are disabled before the worker starts, and the worker re-enables them on
            // each exit path. The worker gets an empty ManualCom and its return value is
            // discarded.
            AccessForm_UpdateFunctionCtrl(false);
            thr_Download.Start();
        }
        /// <summary>
        /// Call the Functions to download a memfile.
        /// </summary>
        /// <param name="MemFile"> Relative path of the .mem file. </param>
        /// <returns> 0 for completed, else 1 .</returns>
        public int DownloadMemFile(string MemFile, string ManualCom)
        {            
            // 0 --> Okey, all went fine
            // 1 --> Something went wrong, an error occured
            int returnValue = 1;
            // Order: extension, console port detection, file existence, GUI monitoring hold,
            // erase, file read, transfer. Only a successful transfer sets returnValue to 0.
            Messages.Output(IsConsole, Messages.DownloadStartHeader + Messages.TimeStamp, "");
            #region Check File Opened
            // Only ".mem" is accepted, compared with the invariant culture, so "voice.MEM" passes.
            if (!(Path.GetExtension(MemFile).ToLowerInvariant().Equals(".mem")))
            {
                Messages.Output(IsConsole, Messages.WrongFile(".mem"), "Error");
                AccessForm_UpdateFunctionCtrl(true);
                if (IsConsole)
                    RWFile.WriteReturnFile((System.DateTime.Now) + "\tMEMFILE = mem file not valid" + Messages.NewLine);
                return returnValue;
            }
            #endregion /* Check File Opened */

            #region Detect USB-Cable
            // GUI mode skips detection and relies on the port the monitor thread already uses.
            if (IsConsole)
            {
                if (!string.IsNullOrEmpty(ManualCom))
                {
                    // A manual port is applied as given, without checking that a device answers on
                    // it.
                    Usb.SetPortParameters(ManualCom);
                }
                else
                {
                    #region Detect USB-Cable Com-port
                    Functions.DeviceComPort = Usb.findDevicePort("scan ...");
                    if (DeviceComPort.Equals(Messages.MSG_Not_Conn))
                    {
                        Messages.Output(IsConsole, (Messages.NoConnection + Messages.DownloadFailed), "Error");
                        AccessForm_UpdateFunctionCtrl(true);
                        RWFile.WriteReturnFile((System.DateTime.Now) + "\tMEMFILE = ERROR. Connection problem" + Messages.NewLine);
                        return returnValue;
                    }
                    else // change to the new port configuration after the message => no unnecessary long connect attempts
                        Usb.CloseActivePort();
                    #endregion /* Detect USB-Cable Com-port */
                }
            }
            #endregion /* Detect USB-Cable */

            #region Check File Exists
            if (!File.Exists(MemFile))
            {
                Messages.Output(IsConsole, Messages.FilesNotFound(MemFile) + Messages.DownloadFailed, "Error");
                AccessForm_UpdateFunctionCtrl(true);
                if (IsConsole)
                    RWFile.WriteReturnFile((System.DateTime.Now) + "\tMEMFILE = ERROR. mem file not found" + Messages.NewLine);
                return returnValue;
            }
            #endregion /* Check File Exists */

            // The hold comes after the file checks, so a bad file in GUI mode returns without
            // monitoring being paused.
            if (!IsConsole)
            {
                if (!Usb.HoldMonitoringWaiter())
                {
                    Messages.Output(IsConsole, Messages.CantConnectToPa, "Error");
                    Usb.ContinueMonitoring();
                    AccessForm_UpdateFunctionCtrl(true);
                    return returnValue;
                }
            }

            #region erase PA
            Messages.Output(IsConsole, Messages.Erasing, "");
            AccessForm_EnableWaitLbl(true);
            // The returned byte means: ERASE_FLASH_OK for success, DFU_ReplyCodes.UNKNOWN for no
            // answer from the adapter, and any other value for an erase failure.
            byte erase = Usb.eraseProgrammadapter();
            if (erase != Constants.ERASE_FLASH_OK)
            {

                if (erase == DFU_ReplyCodes.UNKNOWN)
                {
                    Messages.Output(IsConsole, Messages.CantConnectToPa, "Error");
                    if (IsConsole)
                        RWFile.WriteReturnFile((System.DateTime.Now) + "\tMEMFILE = ERROR. Connection problem" + Messages.NewLine);
                    else
                    {
                        Usb.ContinueMonitoring();
                        AccessForm_UpdateFunctionCtrl(true);
                    }
                }
                else
                {
                    Messages.Output(IsConsole, (Messages.EraseFailed + Messages.DownloadFailed), "Error");
                    if (!IsConsole)
                    {
                        Usb.ContinueMonitoring();
                        AccessForm_UpdateFunctionCtrl(true);
                        AccessForm_EnableWaitLbl(false);
                    }
                    else
                        RWFile.WriteReturnFile((System.DateTime.Now) + "\tMEMFILE = ERROR. Erase failed" + Messages.NewLine);
                }
                // Clears the wait label on both failure branches before returning 1.
                AccessForm_EnableWaitLbl(false);
                return returnValue;
            }
            AccessForm_EnableWaitLbl(false);

            Messages.Output(IsConsole, Messages.EraseSuccess, "");
            #endregion /* Erase PA */

            #region Map file to array
            Messages.Output(IsConsole, Messages.Downloading, "");
            // The whole file is read into memory before any frame is sent.
            byte[] Data = Usb.fileToByteArray(MemFile);
            #endregion /* Map file to array */

            #region send mem file to PA and check if everything was transferred correctly
            AccessForm_EnableProgBar(true);
            // The data is sent in frames of PARAM_MEMFRAMESIZE, tagged with the file name without
            // folder or extension, so "C:\x\voice.mem" is sent as "voice".
            bool result = Usb.sendMemFile(Constants.PARAM_MEMFRAMESIZE, Data, Path.GetFileNameWithoutExtension(MemFile));
            #endregion /* send mem file to PA and check if everything was transferred correctly */

            #region /* Command Center Output*/

            if (result)
            {
                Messages.Output(IsConsole, Messages.DownloadSuccess, "");
                returnValue = 0;

                #region /* Something */
                // The #region lines do not affect the statements, so the else below pairs with
                // this if: GUI mode refreshes the device info, and console mode logs the file
                // name.
                if (!IsConsole)
                    Usb.UpdateInfo("");
                #endregion /* Something */

                else
                    RWFile.WriteReturnFile((System.DateTime.Now) + "\tMEMFILE = OK. File name: " + Path.GetFileName(MemFile) + Messages.NewLine);
            }
            else
            {
                Messages.Output(IsConsole, Messages.DownloadFailed, "Error");
                if (!IsConsole)
                {
                    // On failure the progress bar is driven directly through AccessForm with the
                    // failure text in red.
                    AccessForm(new object[] { "UpdateProgressBarSteps", Messages.DownloadFailed, Color.Red });
                    AccessForm(new object[] { "UpdateProgressBarEnd", Messages.DownloadFailed, Color.Red });
                }
                else
                    RWFile.WriteReturnFile((System.DateTime.Now) + "\tMEMFILE = ERROR. Download failed" + Messages.NewLine); 
            }
            #endregion /* Command Center Output*/

            // Console mode returns here without this cleanup, since the helpers do nothing there.
            if (!IsConsole)
            {
                Usb.ContinueMonitoring();
                AccessForm_UpdateFunctionCtrl(true);
                AccessForm_EnableProgBar(false);
            }

            return returnValue;
        }


        /// <summary>
        /// Call the Functions to program the Voice Corder. Casts it to Call_ProgrammeVoiceCorder and handles with threads
        /// </summary>
        public void Call_ProgrammeVoiceCorder()
        {
            // Runs ProgrammeVoiceCorder with an empty ManualCom on a new thread and discards its
            // result; the controls are disabled after the thread starts.
            Thread thr_ProgramDevice = new Thread(() => ProgrammeVoiceCorder(""));
            thr_ProgramDevice.Start();
            AccessForm_UpdateFunctionCtrl(false);

        }

        /// <summary>
        /// Call the Functions to program the Voice Corder. Try to connect
        /// </summary>
        /// <returns> 0 for completed, else 1 .</returns>
        public int  ProgrammeVoiceCorder(string ManualCom)
        {
            // Detects the port in console mode or pauses monitoring in GUI mode, then maps the
            // byte from programVoiceCorder to a message and a return-file line. Only MEM_PROG_OK
            // yields 0.
            int returnValue = 1;  // 0 --> Okey, all went fine
                                  // 1 --> Something went wrong, an error occured

            Messages.Output(IsConsole, Messages.ProgrammingStartHeader + Messages.TimeStamp, "");
            #region Detect USB-Cable
            // In console mode a manual port is applied directly; otherwise the port is scanned
            // again rather than taken from the constructor's result.
            if (IsConsole)
            {
                if (!string.IsNullOrEmpty(ManualCom))
                {
                    Usb.SetPortParameters(ManualCom);
                }
                else
                {
                    // detect USB-Cable Com-port
                    Functions.DeviceComPort = Usb.findDevicePort("scan ...");

                    if (DeviceComPort.Equals(Messages.MSG_Not_Conn))
                    {
                        Messages.Output(IsConsole, (Messages.NoConnection + Messages.ProgrammingFailedConnError), "Error");
                        RWFile.WriteReturnFile((System.DateTime.Now) + "\tVOICECORDER = ERROR. Connection problem (PA)" + Messages.NewLine);
                        AccessForm_UpdateFunctionCtrl(true);
                        return returnValue;
                    }
                }
            }

            #endregion /* Detect USB-Cable */

            Messages.Output(IsConsole, Messages.Programming, "");

            // GUI mode needs the monitor paused before programming; if that fails, monitoring
            // resumes and the method returns 1.
            if (IsConsole == false)
            {
                if (Usb.HoldMonitoringWaiter() == false)
                {
                    Messages.Output(IsConsole, Messages.ProgrammingCantConn, "Error");
                    Usb.ContinueMonitoring();
                    AccessForm_UpdateFunctionCtrl(true);
                    return returnValue;
                }

                // The progress bar is hidden and the wait label shown, since programming reports
                // no percentage.
                AccessForm_EnableProgBar(false);
                AccessForm_EnableWaitLbl(true);
                // Not on Mono, where pumping from this worker thread deadlocks with the window.
                if (Type.GetType("Mono.Runtime") == null) Application.DoEvents();
            }

            byte Value = Usb.programVoiceCorder(IsConsole); // 64 Value programmed and tested ; 65 unsuccessfull ; 66 Device not connected

            // Controls are re-enabled as soon as programming returns, before the result is
            // reported.
            if (IsConsole == false)
            {
                AccessForm_UpdateFunctionCtrl(true);
                AccessForm_EnableWaitLbl(false);
            }

            #region /* Command Center Output*/
            // Four codes are recognized. Any other value leaves returnValue at 1 with no message
            // and no return-file line.
            if (Value == Constants.MEM_PROG_OK)
            {
                Messages.Output(IsConsole, Messages.ProgrammingSuccess, "");
                if (IsConsole)
                    RWFile.WriteReturnFile((System.DateTime.Now) + "\tVOICECORDER = OK." + Messages.NewLine);
                returnValue = 0;
            }
            else if (Value == Constants.MEM_PROG_TRANS_ERR)
            {
                Messages.Output(IsConsole, Messages.ProgrammingFailedNotConn, "Error");
                if (IsConsole)
                    RWFile.WriteReturnFile((System.DateTime.Now) + "\tVOICECORDER = ERROR. Connection problem (VC)" + Messages.NewLine);
            }
            else if (Value == Constants.MEM_PROG_ERR)
            {
                Messages.Output(IsConsole, Messages.ProgrammingFailedError, "Error");
                if (IsConsole)
                    RWFile.WriteReturnFile((System.DateTime.Now) + "\tVOICECORDER = ERROR. Programming error" + Messages.NewLine);
            }
            else if (Value == DFU_ReplyCodes.ERR_Timeout)
            {
                Messages.Output(IsConsole, Messages.ProgrammingFailedConnError, "Error");
                if (IsConsole)
                    RWFile.WriteReturnFile((System.DateTime.Now) + "\tVOICECORDER = ERROR. Connection problem (PA)" + Messages.NewLine);
            }

            #endregion  /* Command Center Output*/
            if (IsConsole == false)
            {
                Usb.ContinueMonitoring();
            }
            return returnValue;
        }

        /// <summary>
        /// Call the Functions to test a device. 
        /// </summary>
        public void Call_DeviceTest()
        {
            // Runs DeviceTest with an empty ManualCom on a new thread; its bitmask result is
            // discarded.
            Thread SelfTest = new Thread(() => DeviceTest(""));
            SelfTest.Start();
            AccessForm_UpdateFunctionCtrl(false);
        }

        /// <summary>
        /// Call the Functions to test a device. Try to connect first!!
        /// </summary>
        /// <returns>SelfTest Check</returns>
        public int DeviceTest(string ManualCom)
        {
            // Builds the bitmask described at the end of the method from the adapter's reply. The
            // early connection failures return 1, not 8.
            byte SelfTest=1;  // 0 --> Device is okey.
                              // 1 --> Device is not okey
                              // 8 --> Connect Error

            Messages.Output(IsConsole, Messages.TestStartHeader + Messages.TimeStamp, "");
            AccessForm_UpdateFunctionCtrl(false);
            // A console manual port is applied directly. Otherwise only console mode checks the
            // constructor's scan; GUI mode passes through to the hold.
            if (IsConsole && !string.IsNullOrEmpty(ManualCom))
            {
                Usb.SetPortParameters(ManualCom);
            }
            else
            {
                if (IsConsole && (DeviceComPort.Equals(Messages.MSG_Not_Conn)))
                {
                    Messages.Output(IsConsole, Messages.NoConnection, "Error");
                    RWFile.WriteReturnFile((System.DateTime.Now) + "\tSELFTEST = Connection problem" + Messages.NewLine);
                    Usb.ContinueMonitoring();
                    AccessForm_UpdateFunctionCtrl(true);
                    return SelfTest;
                }
            }
            // Unlike the other operations, the monitoring hold is requested here in console mode
            // as well.
            if (!Usb.HoldMonitoringWaiter())
            {
                Messages.Output(IsConsole, Messages.CantConnectToPa, "Error");
                if (IsConsole)
                    RWFile.WriteReturnFile((System.DateTime.Now) + "\tSELFTEST = Connection problem" + Messages.NewLine); 
                Usb.ContinueMonitoring();
                AccessForm_UpdateFunctionCtrl(true);
                return SelfTest;
            }

            Messages.Output(IsConsole, Messages.Testing, "");
            AccessForm_EnableWaitLbl(true);
            System.Threading.Thread.Sleep(100);

            // The reply is read as at least two bytes. A first byte equal to ERR_Timeout means no
            // answer and gives 8.
            byte[] data = Usb.testDevice();

            if (data[0] == DFU_ReplyCodes.ERR_Timeout)
            {
                Messages.Output(IsConsole, Messages.CantConnectToPa, "Error");
                if (IsConsole)
                    RWFile.WriteReturnFile((System.DateTime.Now) + "\tSELFTEST = Connection problem" + Messages.NewLine); 
                SelfTest = 8;
            }
            else
            {
                #region RWdata
                string output = "";
                #endregion /* RWdata */

                #region /* Command Center Output*/
                #region Console
                // The top two bits of data[0] become bits 0 (flash) and 1 (EEPROM). For example,
                // data[0] = 0x81 gives 0x81 >> 6 = 2, so the EEPROM fails and the flash passes.
                SelfTest = (byte)(data[0] >> 6);
                if ((SelfTest & 0x01) == 0x01)
                {
                    Messages.Output(IsConsole, Messages.TestFlashFailed, "");
                    #region RWdata
                    output += (System.DateTime.Now) + "\tSELFTEST = FLASH ERROR" + Messages.NewLine;
                    #endregion /* RWdata */
                }
                else
                {
                    Messages.Output(IsConsole, Messages.TestFlashSuccess, "");
                    #region RWdata
                    output += (System.DateTime.Now) + "\tSELFTEST = FLASH OK" + Messages.NewLine;
                    #endregion /* RWdata */
                }

                if ((SelfTest & 0x02) == 0x02)
                {
                    Messages.Output(IsConsole, Messages.TestEpromFailed, "");
                    #region RWdata
                    output += (System.DateTime.Now) + "\tSELFTEST = EEPROM ERROR" + Messages.NewLine;
                    #endregion /* RWdata */
                }
                else
                {
                    Messages.Output(IsConsole, Messages.TestEpromSuccess, "");
                    #region RWdata
                    output += (System.DateTime.Now) + "\tSELFTEST = EEPROM OK" + Messages.NewLine;
                    #endregion /* RWdata */
                }
                // The low six bits of data[0] and all of data[1] form a 14-bit value in hundredths
                // of a volt. For example, {0x81, 0xF4} gives (0x01 << 8) + 0xF4 = 500, shown as 5
                // V. Zero sets bit 2.
                int VoltAccu = ((data[0] & 0x3F) << 8) + data[1];
                if (VoltAccu == 0x00)
                {
                    SelfTest |= 0x4;
                    Messages.Output(IsConsole, Messages.TestBatVolFailed, "");
                    output += (System.DateTime.Now) + "\tSELFTEST = UBATT ERROR" + Messages.NewLine; 
                }
                else
                {
                    // volt.ToString() uses the current culture, so the decimal separator in the
                    // message and the return file follows the system settings.
                    Single volt = (Single)VoltAccu / 100;
                    Messages.Output(IsConsole, Messages.TestBatVolSuccess + volt.ToString() + " V" + Messages.NewLine, "");
                    output += (System.DateTime.Now) + "\tSELFTEST = UBATT = " + volt.ToString() + " V" + Messages.NewLine;
                }
                // The console lines are collected first and written to the return file in one
                // call.
                if (IsConsole)
                    RWFile.WriteReturnFile(output);
                #endregion  /* Command Center Output*/
                
#endregion /* Command Center Output*/
            }

            // Ausgabe
            //        0x00: Alles Ok.
            //        0x01: Flash Error
            //        0x02: Eeprom Error
            //        0x04: Battery Error
            //        0x08: Connect Error
        

            Usb.ContinueMonitoring();
            // Monitoring resumes and the controls are re-enabled in both modes after every path
            // that reaches here.
            AccessForm_UpdateFunctionCtrl(true);
            AccessForm_EnableWaitLbl(false);
            return SelfTest;
        }

        /// <summary>
        /// Runs on the caller's thread. The settings form is hidden and the window messages pumped
        /// before the transfer, then monitoring is paused with HoldMonitoring, whose result is not
        /// checked.
        /// </summary>
        public bool Call_SendDeviceSettings(bool EMVMode, byte EMVTestDuration, string SPIFrequence)
        {
            bool returnValue = false;
            Messages.Output(IsConsole, Messages.SettingsStartHeader + Messages.TimeStamp, "");

            // Only console mode checks for a missing device before touching the form and the
            // adapter.
            if(IsConsole && (DeviceComPort.Equals(Messages.MSG_Not_Conn)))
            {
                Messages.Output(IsConsole, (Messages.NoConnection + Messages.SettingsTransferFailed), "Error");
                return false;
            }

            Messages.Output(IsConsole, Messages.Transfering, "");

            GUI.F_GUI.F_SETTINGS.Hide();
            Application.DoEvents();

            #region /* Transform Mode */
            // The device byte selects the target: 0x0F for EMV mode, 0xF0 for the voice corder.
            byte Device;
            if (EMVMode)
            {
                Device = 0x0F;   //PA-EMV       
            }
            else
            {
                Device = 0xF0;   //Voice Corder 
            }
            #endregion /* Transform Mode */

            Usb.HoldMonitoring();

            #region /* Devicesettings senden */
            if (!Usb.sendSettings(SPIFrequence, Device, EMVTestDuration))
            {
                // A failed transfer is reported through AccessForm even in console mode, and the
                // method returns false.
                AccessForm(new object[] { "UpdateStatusBox", Messages.SettingsTransferFailed });
            }
            else
            {     // Geräteeinstellungen gesendet

                #region /* Reset Device */
                // On success the device is reset with 1 second before and 100 ms after, the info
                // is refreshed, and the status box gets the success text directly.
                Messages.Output(IsConsole, Messages.ResetDevice, "");
                Thread.Sleep(1000);
                Usb.resetDevice();
                Thread.Sleep(100);
                #endregion /* Reset Device */

                #region /* Update Devicesettings */
                Usb.UpdateInfo("");
                #endregion /* Update Devicesettings */

                GUI.F_GUI.TXB_Status.AppendText(Messages.SettingsTransferSuccess);
                returnValue = true;
            }
            #endregion  /* Devicesettings senden */

            Usb.ContinueMonitoring();
            return returnValue;
        }
        #endregion /* Call Functions */

        #region Private Functions
        /// <summary>
        /// Function for selecting the correct COM-Port during the restore progress. The USB-Cable gets unplugged and replug again and then we wait where the new port is. 
        /// If not exactly one new port is found, the not connected message is returned.
        /// </summary>
        /// <returns></returns>
        private string CableSelectComPort()
        {
            // Asks the user to unplug, snapshots the port list, asks the user to reconnect, then
            // waits for the port count to change. The single port that appeared is returned. A
            // "No" answer gives "Aborted"; a timeout or a count other than one new port gives
            // MSG_Not_Conn.
            string returnValue = Messages.MSG_Not_Conn;
                    
            if (Messages.YesNoDialog(Messages.RestoreDisconnect) == DialogResult.No)
            {
                Messages.Output(IsConsole, Messages.FlashAborted, "Error");
                return returnValue = "Aborted";
            }

            Application.DoEvents();
            // Waits 3 seconds after the first confirmation, so the port list is taken after the
            // device is gone.
            Thread.Sleep(3000);
            List<string> PortsBeforeUnplug = Usb.getPortList();

            if (Messages.YesNoDialog(Messages.RestoreConnect) == DialogResult.No)
            {
                Messages.Output(IsConsole, Messages.FlashAborted, "Error");
                return returnValue = "Aborted";
            }

            Application.DoEvents();

            Messages.Output(IsConsole, Messages.FlashRestoreSearching, "");
 
            long TempTime = 0;
            // Polls every 10 ms until the number of ports differs from the snapshot. After 1000
            // polls, TempTime reaches 10000 and the loop ends. Only the count is compared, so a
            // port vanishing also ends the wait.
            while (SerialPort.GetPortNames().Length == PortsBeforeUnplug.Count)
            {
                Thread.Sleep(10);
                TempTime += 10;
                if (TempTime == 10000)
                {
                    break;
                }
            }

            // TempTime equals 10000 only when the loop timed out, since a changed count exits
            // before the counter reaches that value.
            if (TempTime == 10000)
            { 
                Messages.Output(IsConsole, Messages.FlashRestoreFailed, "Error");
                return returnValue;
            }

            //Second step: list the new Portlist...
            List<string> PortsAfterUnplug = Usb.getPortList();

            //...and get the difference
            foreach (String port in PortsBeforeUnplug)
            {
                // Removing the old ports leaves only the new ones. Before {COM1, COM3} and after
                // {COM1, COM3, COM7} leaves COM7. If COM3 vanished while COM7 and COM8 appeared,
                // two ports remain and the search fails.
                if (PortsAfterUnplug.Contains(port))
                    PortsAfterUnplug.Remove(port);
            }

            if (PortsAfterUnplug.Count != 1)
            {
                Messages.Output(IsConsole, Messages.FlashRestoreFailed, "Error");
                return returnValue;
            }
            else
            {
                returnValue = PortsAfterUnplug[0];
                return returnValue;
            }
        }

        /// <summary>
        /// The three helpers raise AccessForm with a command name and a flag, and only in GUI mode,
        /// so console callers can call them freely.
        /// </summary>
        private void AccessForm_UpdateFunctionCtrl(bool mode)
        {
            if (!IsConsole) AccessForm(new object[] { "UpdateFunctionCtrl", mode });
        }

        private void AccessForm_EnableProgBar(bool mode)
        {
            if (!IsConsole) AccessForm(new object[] { "EnableProgBar", mode });
        }

        private void AccessForm_EnableWaitLbl(bool mode)
        {
            if (!IsConsole) AccessForm(new object[] { "EnableWaitLbl", mode });
        }
        #endregion /* Private Functions */
    }
}
