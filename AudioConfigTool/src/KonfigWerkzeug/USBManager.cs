using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Threading;

namespace KonfigWerkzeug
{
    /// <summary>
    /// Watches the device's connection over the serial link and runs the device commands: reading
    /// file info and settings, sending settings and memory files, programming, erasing, testing and
    /// resetting. Every command method opens UserPort and closes it again before it returns, except
    /// testDevice and programVoiceCorder, which do not open it.
    /// </summary>
    public class USBManager
    {
        /// <summary>
        /// hold a pointer to thread monitoring delegate
        /// </summary>
        internal delegate void ThreadMonitoringEventHandler(bool state);
        /// <summary>
        /// hold a pointer to user interface data delegate
        /// </summary>
        internal delegate void UserInterfaceDataEventHandler(string action, string formText, Color textColor);
        /// <summary>
        /// hold a pointer to user interface port settings data delegate
        /// </summary>
        internal delegate void UserInterfacePortSettingsEventHandler(string selectedPort, int selectedBitRate, System.IO.Ports.Handshake selectedHandshake);

        /// <summary>
        /// Args[0] names the action to the form and the other elements are its values, for example
        /// { "DisableGUI", true }. The event is raised without a null check (except in the scan,
        /// which console runs use too), so a handler must be attached before monitoring or uploads
        /// start.
        /// </summary>
        internal delegate void AccessFormDelegate(object[] Args);
        // define a threadsafe user interface data event
        /// <summary>
        /// raises user interface event notifications
        /// </summary>
        internal static event AccessFormDelegate AccessForm;

        /// <summary>
        /// This one static port is shared by every USBManager instance and by the monitoring
        /// thread, so changing the port name in one place changes it for all of them.
        /// </summary>
        internal static SerialPortManager UserPort = new SerialPortManager();
        Display disp = new Display();
        /// <summary>
        /// holds the connection status of the audio device
        /// </summary>
        public Thread ConnStatThread;
        private Thread HoldMonitoringThread;
        /// <summary>
        /// Volatile because other threads write these flags while MonitorThread keeps reading them
        /// in its loop.
        /// </summary>
        private volatile bool threadRun = true;
        private System.StringComparer stringComparer = StringComparer.OrdinalIgnoreCase;
        //flag used to stop the thread
        private volatile bool Flag_Thread_Stopped;
        //flag used to hold the thread
        private volatile bool Flag_thread_hold;
        //flags of the displayed connection and programming status
        private bool flag_stat_scan, flag_stat_connect, flag_stat_connected, flag_stat_disconnected, flag_stat_clear, flag_prog_status, flag_prog;
        //Port Id of audio device
        private static string ComPort_Id = string.Empty;
        //Array of avaliable PortNames
        private static string[] myPortNames;

        /// <summary>
        /// gets or sets the port id of the audio device
        /// </summary>
        public string _ComPort_Id
        {
            get
            {
                return ComPort_Id;
            }
            set
            {
                ComPort_Id = value;
            }
        }

        //connection state information
        private enum conn_token { scan, connected, disconnected, connect };
        /// <summary>
        /// The current state of the MonitorThread state machine. It moves through disconnected,
        /// scan, connect and connected.
        /// </summary>
        private conn_token Token;

        /// <summary>
        /// Receive serial port Timeout in ms
        /// </summary>
        private static double RcvSynTimeOut = 1000;

        /// <summary>
        /// The name COM1 is only a starting value. SetPortParameters replaces it once a device port
        /// is found.
        /// </summary>
        public USBManager()
        {
            if (SerialPortManager.comPortExists)
            {
                //set COM Parameters for DFU-Bootloader
                UserPort.SelectedPort.PortName = Constants.comportname;
                //modified from 921600 Baud for usb 1.1
                UserPort.SelectedPort.BaudRate = Constants.ComportBitRate;
                UserPort.SelectedPort.Handshake = Constants.ComportHandshake;
            }
        }
        /// <summary>
        /// set com port
        /// </summary>
        /// <param name="userPort"> user com port</param>
        public void SetPortParameters(string userPort)
        {
            // UserPort.PortChanged is set even when closing or renaming the port throws, so the
            // port manager always sees that a change was attempted.
            try
            {
                if (SerialPortManager.comPortExists)
                {
                    //get new port info From form
                    UserPort.PreviousPort = UserPort.SelectedPort;
                    UserPort.CloseComPort(UserPort.SelectedPort);
                    UserPort.SelectedPort.PortName = userPort;                    
                    UserPort.PortChanged = true;
                }
            }
            catch (Exception)
            {
                UserPort.PortChanged = true;
            }
        }

        /// <summary>
        /// update the connect status and show it in headeer input field
        /// </summary>
        /// <param name="status">update string of programm status input field </param>
        public void SetConnStatus(string status)
        {
            // Each status is displayed only on the first call after a state change. The flags of
            // the other states are cleared so they can be displayed again later. "clear" is only
            // reset by "connect ..." and "scan ...", so in the connected state the display is
            // cleared just once.
            if (status.StartsWith("clear"))
            {
                if (!flag_stat_clear)
                {
                    disp.display_status("clear");
                    flag_stat_clear = true;
                }
            }
            else if (status.StartsWith("connected"))
            {
                if (!flag_stat_connected)
                {
                    flag_stat_connected = true;
                    flag_stat_disconnected = false;
                    flag_stat_connect = false;
                    flag_stat_scan = false;
                    disp.display_status("connected");
                }
            }
            else if (status.StartsWith("disconnected"))
            {
                if (!flag_stat_disconnected)
                {
                    flag_stat_disconnected = true;
                    flag_stat_connected = false;
                    flag_stat_connect = false;
                    flag_stat_scan = false;
                    disp.display_status("disconnected");
                }
            }
            else if (status.StartsWith("connect ..."))
            {
                if (!flag_stat_connect)
                {
                    flag_stat_connect = true;
                    flag_stat_scan = false;
                    flag_stat_connected = false;
                    flag_stat_disconnected = false;
                    flag_stat_clear = false;
                    disp.display_status("connect ...");
                }
            }
            else if (status.StartsWith("scan ..."))
            {
                if (!flag_stat_scan)
                {
                    flag_stat_scan = true;
                    flag_stat_connect = false;
                    flag_stat_connected = false;
                    flag_stat_disconnected = false;
                    flag_stat_clear = false;
                    disp.display_status("scan ...");
                }
            }
        }

        /// <summary>
        /// mornitoring changes in the connection state of the audio device
        /// </summary>
        public void ThreadStart()
        {
            // threadRun must be set to true again before the thread starts. Otherwise a thread
            // restarted after ThreadTerminate would leave its loop at once.
            threadRun = true;
            ConnStatThread = new Thread(new ThreadStart(MonitorThread));
            // This is a foreground thread, so the process stays alive until ThreadTerminate stops
            // the loop.
            ConnStatThread.IsBackground = false;
            ConnStatThread.Name = "ConnStatThread";
            ConnStatThread.Start();
            // Busy-waits until the new thread reports IsAlive, so callers can rely on monitoring
            // already running when this method returns.
            do
            {
            }
            while (!ConnStatThread.IsAlive);
        }
        /// <summary>
        /// terminate audio device connection monitoring thread
        /// </summary>
        public void ThreadTerminate()
        {
            threadRun = false;
        }
        /// <summary>
        /// hold the monitoring until user process completed
        /// </summary>
        /// <returns>true or false</returns>
        public bool HoldMonitoringWaiter()
        {
            // Runs HoldMonitoring on its own thread and joins it, which blocks the caller for up
            // to about two seconds. It always returns true, whether or not the monitor confirmed
            // the hold.
            HoldMonitoringThread = new Thread(new ThreadStart(this.HoldMonitoring));
            HoldMonitoringThread.Name = "HoldMonitoringThread";
            HoldMonitoringThread.Start();
            HoldMonitoringThread.Join();
            return (true);
        }
        /// <summary>
        /// thread to go inside a holdmonitoring loop
        /// </summary>
        public void HoldMonitoring()
        {
            // Handshake with MonitorThread: this method sets Flag_thread_hold, and the monitor
            // answers by closing the port and setting Flag_Thread_Stopped. The method polls 101
            // times at 10 ms, about 1 s, then waits 1 s more so the port is closed before the
            // caller uses it.
            int i = 0;
            try
            {
                //check the flag that the main mornitoring thread is not already stopped
                if (!Flag_Thread_Stopped)
                {
                    //indicate that we want to hold the monitoring
                    Flag_thread_hold = true;
                    while (i <= 100)
                    {
                        Thread.Sleep(10);
                        i++;
                        if (Flag_Thread_Stopped)
                        {
                            //wait until main monitoring thread is really stopped
                            Thread.Sleep(1000);
                            break;
                        }
                    }
                }
                //monitoring is already on hold
                else if (Flag_thread_hold)
                {
                    Thread.Sleep(1000);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// reset the monitoring flags
        /// </summary>
        public void ContinueMonitoring()
        {
            // Clearing both flags lets MonitorThread take up its state machine again on its next
            // pass.
            Flag_thread_hold = false;
            Flag_Thread_Stopped = false;
        }
        /// <summary>
        /// looks for changes in the connection state of the audio device
        /// and reconfigures serial port as needed.
        /// </summary>
        public void MonitorThread()
        {
            // scanCounter counts consecutive failed probes in the scan and connected states.
            // disconnCounter counts failed connect attempts, and failed scans that end in the
            // disconnected state.
            string scanResult = string.Empty;
            int scanCounter = 0;
            int disconnCounter = 0;
            //set init connection state
            SetConnStatus("disconnected");
            //set init monitoring token state
            Token = conn_token.disconnected;
            //set flag for programming status to default
            flag_prog_status = false;

            while (threadRun)
            {
                
                // Any exception thrown inside one pass ends the monitoring loop for good.
                // ThreadStart must be called again to restart it.
                try
                {
                    //check if standalone programming process is running and can not be hold by a user function
                    if (!Flag_thread_hold)
                    {
                        //restart the monitoring again if it is stopped for example unplug/plug adapter
                        if (Flag_Thread_Stopped)
                        {
                            Flag_Thread_Stopped = false;
                        }

                        // scan for avaliable com port
                        if (Token == conn_token.scan)
                        {
                            //reset the flag that ensures no multiple stop situatios
                            Flag_Thread_Stopped = false;

                            SetConnStatus("scan ...");
                            scanResult = findDevicePort("scan ...");
                            if (stringComparer.Equals(Messages.MSG_Not_Conn, scanResult))
                            {
                                // A port is given up after three scans in a row find no device.
                                // The state then returns to disconnected with no port id.
                                scanCounter++;
                                if (scanCounter > 2)
                                {
                                    Token = conn_token.disconnected;
                                    ComPort_Id = "";
                                    scanCounter = 0;
                                }
                            }
                            else
                            {
                                //get new com port
                                Token = conn_token.connect;
                                ComPort_Id = scanResult;
                            }

                        }
                        // attempt to connect to active com port
                        else if (Token == conn_token.connect)
                        {
                            SetConnStatus("connect ...");
                            // Any port id the scan found is probed. An empty id stays in the
                            // connect state until the port check after this block moves it on.
                            if(ComPort_Id != "")
                            {
                                scanResult = findDevicePort(ComPort_Id);
                                if (stringComparer.Equals(ComPort_Id, scanResult))
                                {
                                    Token = conn_token.connected;
                                    scanCounter = 0;
                                }
                                else
                                {
                                    disconnCounter++;
                                    // Two failed connect probes send the state back to
                                    // disconnected, where the port is checked to see whether it
                                    // still exists.
                                    if (disconnCounter >= 2)
                                    {
                                        disconnCounter = 0;
                                        Token = conn_token.disconnected;
                                    }
                                }
                            }

                        }
                        // test if com port is accessible
                        else if (Token == conn_token.connected)
                        {
                            // "clear" is only shown once here, because its flag stays set until a
                            // "connect ..." or "scan ..." status is displayed.
                            SetConnStatus("clear");
                            SetConnStatus("connected");

                            //check if port is still aviable and accessible
                            if(ComPort_Id != "")
                            {
                                scanResult = findDevicePort(ComPort_Id);
                                if (stringComparer.Equals(ComPort_Id, scanResult))
                                {
                                    Token = conn_token.connected;
                                    scanCounter = 0;
                                }
                                else
                                {
                                    scanCounter++;
                                    // A connected device must fail three probes in a row before it
                                    // counts as disconnected. This rides out single missed
                                    // replies.
                                    if (scanCounter > 2)
                                    {
                                        Token = conn_token.disconnected;
                                        scanCounter = 0;
                                    }
                                }
                            }
                        }
                        // if port accessible scan for connected devices on it
                        else if (Token == conn_token.disconnected)
                        {
                            SetConnStatus("disconnected");
                            //reset flag for programming status to default
                            flag_prog_status = false;
                            // Leaving the connected state resets the standalone-programming flags,
                            // so the GUI notice is shown again on the next bootloader reply.
                            flag_prog = false;

                            Thread.Sleep(100);
                            if(ComPort_Id != "")
                            {
                                    //test if port still exist
                                    if (getPort(ComPort_Id))
                                    {
                                        //get new com port
                                        Token = conn_token.connect;
                                    }
                                    else
                                    {
                                        ComPort_Id = "";
                                        Token = conn_token.scan;
                                    }
                            }
                            else
                            {
                                // When there is no port id and the last status shown was a scan,
                                // the cannot-connect message is shown on every second pass.
                                if (flag_stat_scan)
                                {
                                    disconnCounter++;
                                    if (disconnCounter >= 2)
                                    {
                                        disconnCounter = 0;
                                        disp.display_status(Messages.CantConnectToPa);
                                        Thread.Sleep(100);
                                    }
                                }
                                Token = conn_token.scan;
                            }
                        }
                        //if selected port is active an accessible
                        if (ComPort_Id != "")
                        {
                            //test if port still exist
                            if (!getPort(ComPort_Id))
                            {
                                Token = conn_token.disconnected;
                            }
                        }
                    }
                    else
                    {
                        // Closes the port only once for each hold request. Flag_Thread_Stopped is
                        // what HoldMonitoring waits for.
                        if (!Flag_Thread_Stopped)
                        {
                            Flag_Thread_Stopped = true;
                            UserPort.CloseComPort(UserPort.SelectedPort);
                        }
                    }
                    // Pumps Windows messages on this thread; not on Mono, where pumping from a
                    // thread other than the window's deadlocks with the window's own drawing. The
                    // loop has no other delay on the connected path, so it calls findDevicePort
                    // again straight away.
                    if (Type.GetType("Mono.Runtime") == null) Application.DoEvents();
                }
                catch 
                {
                    break;
                }
            }
        }

        /// <summary>
        /// scans and  attemps to discover and connect to a connected device
        /// </summary>
        public string findDevicePort(string comPort)
        {
            string devicePort;
            // A one-byte device-info request. The reply tells the two modes apart: a
            // bootloaderMode code means standalone programming, and an Ack means a normally
            // connected device.
            byte[] cmdRdDeviceId = { (byte)DFU_Cmd.DFU_RdDeviceInfo };
            int timeout = 100;


            try
            {
                List<string> ports = getPortList();
                if (ports.Count > 0)
                {
                    //reverse the list to make usb port search from bottom to top for scan mode
                    if (comPort.StartsWith("scan"))
                    {
                        ports.Reverse();

                        foreach (string port in ports)
                        {
                            SetPortParameters(port);

                            if (UserPort.writeBytes2ComPort(cmdRdDeviceId, 1))
                            {
                                System.Threading.Thread.Sleep(200);
                                //check for bootloader mode
                                if (UserPort.receiveSyncSeq(DFU_ReplyCodes.bootloaderMode, timeout, false))
                                {
                                    flag_prog_status = true;
                                    disp.display_status(Messages.ProgrammingStandalone);
                                    //disable the gui
                                    if (AccessForm != null) AccessForm(new object[] { "DisableGUI", true });
                                    UserPort.receiveSyncSeq(DFU_ReplyCodes.Ack, timeout, true);
                                    devicePort = port;
                                    return (devicePort);
                                }
                                // look for  ACK code if no bootloader mode
                                if (UserPort.receiveSyncSeq(DFU_ReplyCodes.Ack, timeout, true))
                                {
                                    // An Ack after an earlier bootloader reply means standalone
                                    // programming has ended, so the GUI is enabled again.
                                    if (flag_prog_status)
                                    {
                                        flag_prog_status = false;
                                        disp.display_status(Messages.ProgrammingStandaloneEnd);
                                        //enable the gui
                                        if (AccessForm != null) AccessForm(new object[] { "DisableGUI", false });
                                    }
                                    devicePort = port;
                                    return (devicePort);
                                }
                            }
                        }
                    }
                    //connect mode
                    else
                    {
                        // Connect mode probes only the given port, and only if Windows still lists
                        // it.
                        if (ports.Contains(comPort))
                        {
                            SetPortParameters(comPort);

                            if (UserPort.writeBytes2ComPort(cmdRdDeviceId, 1))
                            {                             
                                System.Threading.Thread.Sleep(200);
                                if (UserPort.receiveSyncSeq(DFU_ReplyCodes.bootloaderMode, timeout, false))
                                {
                                    flag_prog_status = true;
                                    // flag_prog stops the GUI being disabled and the message being
                                    // printed again on every pass while the device stays in
                                    // bootloader mode.
                                    if (!flag_prog)
                                    {
                                        //disable the gui
                                        AccessForm(new object[] { "DisableGUI", true });
                                        disp.display_status(Messages.ProgrammingStandalone);
                                        flag_prog = true;
                                    }
                                    // Here the trailing Ack is only awaited for 10, unlike the
                                    // scan path, which uses the full timeout.
                                    UserPort.receiveSyncSeq(DFU_ReplyCodes.Ack, 10, true);
                                    devicePort = comPort;
                                    return (devicePort);
                                }

                                if (UserPort.receiveSyncSeq(DFU_ReplyCodes.Ack, timeout, true))
                                {
                                    if (flag_prog_status)
                                    {
                                        flag_prog_status = false;
                                        //enable the gui
                                        AccessForm(new object[] { "DisableGUI", false });
                                        disp.display_status(Messages.ProgrammingStandaloneEnd);
                                        flag_prog = false;
                                    }
                                    devicePort = comPort;
                                    return (devicePort);
                                }                                
                            }
                        }
                    }
                }
                devicePort = Messages.MSG_Not_Conn;
            }
            catch
            {
                // Any failure while probing enables the GUI again, so the form does not stay
                // locked after a standalone-programming notice.
                if (AccessForm != null) AccessForm(new object[] { "DisableGUI", false });
                devicePort = Messages.MSG_Not_Conn;
            }
            return (devicePort);
        }

        /// <summary>
        /// test if a given com port name excist and is in the port list
        /// </summary>
        /// <param name="comPort"> com port id name</param>
        /// <returns></returns>
        private bool getPort(string comPort)
        {
            // A port counts as present only if Windows lists it. Whether it can actually be opened
            // is not checked here.
            List<string> myPorts = getPortList();
            if (myPorts.Contains(comPort))
            {
                return (true);
            }
            else
            {
                return (false);
            }
        }
        /// <summary>
        /// returns list with avaliable port names
        /// </summary>
        /// <returns> return the port list </returns>
        public List<string> getPortList()
        {
            List<string> availablePortsList = new List<string>();
            // The result of GetPortNames is stored in the static myPortNames each time and copied
            // into a new list that callers may change.
            myPortNames = System.IO.Ports.SerialPort.GetPortNames();
            if (myPortNames.Length > 0)
            {

                foreach (string availablePorts in myPortNames)
                {
                    availablePortsList.Add(availablePorts);
                }
            }
            return (availablePortsList);
        }

        /// <summary>
        /// close the active com port
        /// </summary>
        public void CloseActivePort()
        {
            UserPort.CloseComPort(UserPort.SelectedPort);
        }

        /// <summary>
        /// set com port
        /// </summary>
        /// <param name="manualPort">port given by user by GUI or from console</param>
        public void SetManualPort(string manualPort)
        {
            UserPort.SelectedPort.PortName = manualPort;
        }
        /// <summary>
        /// update the userinterface
        /// </summary>
        /// <param name="Info">information gor protectmerk tab section</param>
        public void UpdateInfo(string Info)
        {
            // The reply layout assumed here: bytes 2 to 5 hold the file size as a big-endian
            // number and bytes from 6 on hold the file name. Zero bytes in the name are skipped.
            string labelText = "";
            int fileSizeKb, spiClock;
            byte[] rcvBuffer = new byte[DFU_ReplyCodes.DFU_MemInfo];

            try
            {
                //memFile Info transfer mem: .hexfile name: hexfile.mem and project id: project_ID
                if (Info.StartsWith("clean"))
                {
                    // "clean" blanks the four info fields without talking to the device.
                    AccessForm(new object[] { "UpdateProgrammInfo", " ", " ", " ", " " });
                    return;
                }
                rcvBuffer = getMemFileInfo("");

                // getMemFileInfo and getSettings return a single ERR byte when they fail, so a
                // length of 1 or less means no reply.
                if (rcvBuffer.Length <= 1)
                {
                    AccessForm(new object[] { "UpdateStatusBox", Messages.MSG_DEVICE_INF_NOK });
                    return;
                }

                //get filesize
                fileSizeKb = (rcvBuffer[2] << 24) +
                           (rcvBuffer[3] << 16) +
                           (rcvBuffer[4] << 8) +
                           (rcvBuffer[5]);
                //convert to kb
                fileSizeKb /= 1024;

                for (int i = 6; i < rcvBuffer.Length; i++)
                {
                    if (rcvBuffer[i] != 0)
                    {
                        labelText += (char)rcvBuffer[i];
                    }
                }

                rcvBuffer = getSettings("");
                //update info for ProtectMark tab
                if (rcvBuffer.Length >= DFU_ReplyCodes.DFU_Settings)
                {
                    //get cs value
                    spiClock = (rcvBuffer[2] << 24) +
                               (rcvBuffer[3] << 16) +
                               (rcvBuffer[4] << 8) +
                               (rcvBuffer[5]);

                    //get DAC Version
                    byte rcvSettingsDacVers = rcvBuffer[6];
                    string rcvSettingsDacVersStrig = (rcvSettingsDacVers >> 4).ToString() +
                        "." + (rcvSettingsDacVers & 0x0F).ToString();

                    //update gui strings for ProtectMark info string
                    if (labelText != "")
                    {
                        labelText += ".mem";
                    }
                    // A size of 0 KB is taken to mean no file is stored, so any file name is
                    // dropped.
                    if (fileSizeKb == 0)
                    {
                        labelText = "";
                    }

                    AccessForm(new object[] { "UpdateProgrammInfo", labelText, fileSizeKb.ToString() + " KB", 
                        spiClock.ToString() + " Hz", rcvSettingsDacVersStrig });
                }
                else
                {
                    AccessForm(new object[] { "UpdateStatusBox", Messages.MSG_DEVICE_INF_NOK });
                }
            }
            catch { }
        }
        /// <summary>
        /// return the mem file information that is stored in the device flash
        /// </summary>
        /// <returns>array of mem file info bytes</returns>
        public byte[] getMemFileInfo(string ManualCom)
        {
            // The reply buffer is sized 26 bytes here. receiveSyncSeq may replace it through ref,
            // so callers only rely on the returned length.
            byte[] cmdRdMemFileInfo = new byte[1];
            byte[] rcvMemFileInfo = new byte[DFU_ReplyCodes.DFU_MemInfo];
            byte[] errorReturn = { DFU_ReplyCodes.ERR };


            //command to transfer mem file info
            cmdRdMemFileInfo[0] = (byte)DFU_Cmd.DFU_RdMemFileInfo;
            //set given com port
            if (!string.IsNullOrEmpty(ManualCom))
            {
                SetPortParameters(ManualCom);
            }
            //open the port
            if (!openPort(UserPort.SelectedPort))
            {
                return errorReturn;
            }
            try
            {
                // Waits 100 ms after opening before sending the command. The reply is then given
                // twice the base timeout, 2000 ms.
                System.Threading.Thread.Sleep(100);
                if (UserPort.writeBytes2ComPort(cmdRdMemFileInfo, 1) && UserPort.receiveSyncSeq(ref rcvMemFileInfo, DFU_ReplyCodes.DFU_MemInfo, 2 * RcvSynTimeOut))
                {
                    UserPort.CloseComPort(UserPort.SelectedPort);
                    return rcvMemFileInfo;
                }
            }
            catch
            {
                UserPort.CloseComPort(UserPort.SelectedPort);
                return errorReturn;
            }
            UserPort.CloseComPort(UserPort.SelectedPort);
            return errorReturn;
        }
        /// <summary>
        /// return the device settings info
        /// </summary>
        /// <returns>array of info bytes</returns>
        public byte[] getSettings(string ManualCom)
        {
            byte[] cmdRdSettings = new byte[1];
            // Errors all return the same one-byte ERR array. Callers tell success from failure by
            // checking the length against DFU_Settings.
            byte[] rcvSettings = new byte[DFU_ReplyCodes.DFU_Settings];
            byte[] errorReturn = { DFU_ReplyCodes.ERR };

            //command to transfer the settings
            cmdRdSettings[0] = (byte)DFU_Cmd.DFU_RdSettings;
            //set given com port
            if (!string.IsNullOrEmpty(ManualCom))
            {
                SetPortParameters(ManualCom);
            }
            //open the port
            if (!openPort(UserPort.SelectedPort))
            {
                return errorReturn;
            }
            try
            {
                if (UserPort.writeBytes2ComPort(cmdRdSettings, 1))
                {
                    System.Threading.Thread.Sleep(10);
                    if (UserPort.receiveSyncSeq(ref rcvSettings, DFU_ReplyCodes.DFU_Settings,  RcvSynTimeOut*10))
                    {
                        UserPort.CloseComPort(UserPort.SelectedPort);
                        return rcvSettings;
                    }
                }
            }
            catch
            {
                UserPort.CloseComPort(UserPort.SelectedPort);
                return errorReturn;
            }
            UserPort.CloseComPort(UserPort.SelectedPort);
            return errorReturn;
        }
        /// <summary>
        /// send the settings configuration mode
        /// </summary>
        /// <param name="SpiFreq"></param>
        /// <param name="Testmode"></param>
        /// <param name="Testduration"></param>
        /// <returns></returns>
        public bool sendSettings(string SpiFreq, byte Testmode, byte Testduration)
        {
            bool ret = false;
            // The frame holds the command number, a checksum at index 1, the 4-byte clock and the
            // test mode and test duration bytes.
            byte[] sendSettings = new byte[12];

            try
            {
                // SpiFreq is given in MHz. For example, "3" becomes 3000000, which is 0x002DC6C0
                // in the four big-endian bytes below. Text that is not a number throws, and the
                // method then returns false.
                int spiFreqHz = int.Parse(SpiFreq) * 1000000;
                //open the port
                if (!openPort(UserPort.SelectedPort))
                {
                    return ret;
                }

                sendSettings[DFU_Index.DFU_Index_CmdNo] = (byte)DFU_Cmd.DFU_Settings;
                sendSettings[DFU_Index.DFU_Index_SetSpiFreq + 0] = (byte)(spiFreqHz >> 24);
                sendSettings[DFU_Index.DFU_Index_SetSpiFreq + 1] = (byte)(spiFreqHz >> 16);
                sendSettings[DFU_Index.DFU_Index_SetSpiFreq + 2] = (byte)(spiFreqHz >> 8);
                sendSettings[DFU_Index.DFU_Index_SetSpiFreq + 3] = (byte)(spiFreqHz);

                sendSettings[DFU_Index.DFU_Index_SetRest + 0] = Testmode;
                sendSettings[DFU_Index.DFU_Index_SetRest + 1] = Testduration;

                //checksum follows the command byte
                sendSettings[1] = computeChecksum(sendSettings, DFU_Index.DFU_Index_SetSpiFreq, 0x06);

                // DFU_Settings + 1 bytes are written, which is the settings reply length plus one.
                if (UserPort.writeBytes2ComPort(sendSettings, DFU_ReplyCodes.DFU_Settings + 1))
                {
                    System.Threading.Thread.Sleep(10);
                    if (UserPort.receiveSyncSeq(DFU_ReplyCodes.DONE, RcvSynTimeOut, true))
                    {
                        ret = true;
                        //set new com port 
                        //set given com port
                        SetPortParameters(ComPort_Id);
                    }
                    else
                    {
                        ret = false;
                    }
                }
                else
                {
                    ret = false;
                }
            }
            catch
            {
                UserPort.CloseComPort(UserPort.SelectedPort);
                return false;
            }
            UserPort.CloseComPort(UserPort.SelectedPort);
            return ret;
        }
        /// <summary>
        /// execute the erase programm adapter mode
        /// </summary>
        /// <returns>reply code of the device</returns>
        public byte eraseProgrammadapter()
        {
            // ERASE_FLASH_ERR is this method's own code for "no reply or write failed". It is
            // returned instead of a reply code from the device.
            const byte eraseTimeout = Constants.ERASE_FLASH_ERR;
            byte ret = DFU_ReplyCodes.ERR;
            byte[] sendRemCmd = new byte[1];
            byte[] rcvBuffer = new byte[1];

            if (!openPort(UserPort.SelectedPort))
            {
                return DFU_ReplyCodes.UNKNOWN;
            }
            sendRemCmd[0] = (byte)DFU_Cmd.DFU_Erase;
            disp.display_status("erase mode");
            disp.display_status(Messages.InsertNewLine);
            try
            {
                // Waits one second after opening before the erase command. The device is then
                // given 30 times the base timeout, 30 s, to answer with one byte.
                System.Threading.Thread.Sleep(1000);
                if (UserPort.writeBytes2ComPort(sendRemCmd, 1))
                {
                    if (UserPort.receiveSyncSeq(ref rcvBuffer, 1, RcvSynTimeOut*30))
                    {
                        ret = rcvBuffer[0];
                    }
                    else
                    {
                        ret = eraseTimeout;
                    }
                }
                else
                {
                    ret = eraseTimeout;
                }
            }
            catch
            {
                UserPort.CloseComPort(UserPort.SelectedPort);
                disp.display_status("clear");
                return eraseTimeout;
            }
            UserPort.CloseComPort(UserPort.SelectedPort);
            disp.display_status("clear");
            return ret;
        }
        /// <summary>
        /// execute programming mode
        /// </summary>
        /// <returns>reply code of the programming end</returns>
        public byte programVoiceCorder(bool IsConsole)
        {
            // Expects the port to be open already, because this method never calls openPort. It
            // closes the port when it finishes.
            byte ret = DFU_ReplyCodes.ERR;
            byte[] sendRemCmd = new byte[1];
            byte[] rcvBuffer = new byte[2];
            bool succ_end = false;
            double cnt = 0;
            const double cntPerSec = 1000;
            // Until a configuration reply arrives, each read waits 2 × RcvSynTimeOut = 2000 ms.
            double rcvTimeOut = RcvSynTimeOut*2;
            double progrRcvTimeOut = rcvTimeOut;
            int progrTimeEstimate = 35;  //estimated time in seconds

            disp.display_status("programming mode");

            sendRemCmd[0] = (byte)DFU_Cmd.DFU_Prog;
            try
            {
                if (UserPort.writeBytes2ComPort(sendRemCmd, 1))
                {
                    System.Threading.Thread.Sleep(10);
                    while (!succ_end)
                    {
                        if (UserPort.receiveSyncSeq(ref rcvBuffer, 2, progrRcvTimeOut))
                        {
                            ret = rcvBuffer[0];
                            // The configuration reply carries the clock as two 4-bit digits, so
                            // 0x25 reads "2.5". A longer clock version gives a longer time
                            // estimate and a longer per-read timeout. For example, 2.5 gives 40 s
                            // and a timeout of 2000 + 40 × 1000 = 42000 ms.
                            if (ret == DFU_ReplyCodes.DFU_UserConfig)
                            {
                                string strTemp = (rcvBuffer[1] >> 4).ToString() + "." + (rcvBuffer[1] & 0xF).ToString();

                                //print frequency value
                                Messages.Output(IsConsole,Messages.Programmingfrequency1 + strTemp + Messages.Programmingfrequency2,"");
                                // The "3" check comes first, so any value beginning with 3 gets 35
                                // s. Values that match none of the cases keep the previous
                                // estimate.
                                if (strTemp.StartsWith("3"))
                                {
                                    progrTimeEstimate = 35;
                                }
                                else if (strTemp.StartsWith("2.5"))
                                {
                                    progrTimeEstimate = 40;
                                }
                                else if (strTemp.StartsWith("2.0"))
                                {
                                    progrTimeEstimate = 45;
                                }
                                else if (strTemp.StartsWith("1.5"))
                                {
                                    progrTimeEstimate = 50;
                                }
                                else if (strTemp.StartsWith("1.0"))
                                {
                                    progrTimeEstimate = 55;
                                }
                                progrRcvTimeOut = rcvTimeOut + (progrTimeEstimate * cntPerSec);
                                Messages.Output(IsConsole, Messages.ProgrammingEstimationTime1 + progrTimeEstimate.ToString() + Messages.ProgrammingEstimationTime2, "");
                                cnt = 0;
                                // ret is reset so that the configuration reply is not mistaken for
                                // a final result if the loop then times out.
                                ret = DFU_ReplyCodes.ERR;
                                continue;
                            }
                            //check programming end
                            #region EXIT
                            switch (ret)
                            {
                                //programming end reply codes
                                case Constants.MEM_PROG_OK:
                                case Constants.MEM_PROG_ERR:
                                case Constants.MEM_PROG_TRANS_ERR:
                                    succ_end = true;
                                    break;
                            }
                            #endregion
                            continue;
                        }
                        System.Threading.Thread.Sleep(10);

                        cnt++;                        
                        // The loop gives up after progrTimeEstimate/2 failed reads in a row, using
                        // integer division, so 17 failed reads for 35 s. Each failed read already
                        // waited up to progrRcvTimeOut.
                        if (cnt >= (progrTimeEstimate/2))
                        {
                            ret = DFU_ReplyCodes.ERR_Timeout;
                            break;
                        }                        
                    }
                }
                else
                {
                    ret = DFU_ReplyCodes.ERR_Timeout;
                }
                // A failure to close the port is reported as a timeout even when programming ended
                // successfully.
                if (!UserPort.CloseComPort(UserPort.SelectedPort))
                {
                    return DFU_ReplyCodes.ERR_Timeout;
                }
            }
            catch (TimeoutException)
            {
                UserPort.CloseComPort(UserPort.SelectedPort);
                disp.display_status("clear");
                return DFU_ReplyCodes.ERR_Timeout;
            }
            disp.display_status("clear");
            return ret;
        }

        /// <summary>
        /// sends a given memory file to the device
        /// </summary>
        /// <param name="frameLength">file frame length</param>
        /// <param name="arrayToSend">byte array of file to send</param>
        /// <returns>return true or false</returns>
        public bool sendMemFile(short frameLength, byte[] arrayToSend, string memFileName)
        {
            long maxFrames = 512;
            int frameCount;
            int remainBytes;
            int i;
            // Frame layout: command number, frame type (FIDX), frame number (2 bytes), a checksum,
            // a 4-byte big-endian length, then the payload, which starts at offset 9.
            int frameHeaderLen = 9;
            int postPacketLen = 0;
            int memAlignment = 0;
            int failCounter = 0;
            int failFsidCounter = 0;
            int failCsumCounter = 0;
            bool okFlag = false ;
            byte[] framePacket = new byte[frameLength + frameHeaderLen];

            // For example, 1000 bytes in 256-byte frames gives 3 full frames and 232 bytes left
            // over, so 4 frames in all. The progress bar range is set before the leftover frame is
            // counted, so it runs from 0 to 2 here.
            frameCount = arrayToSend.Length / frameLength;
            remainBytes = arrayToSend.Length % frameLength;
            //open the port
            if (!openPort(UserPort.SelectedPort))
            {
                return false;
            }
            if (GUI.F_GUI != null)
            {
                AccessForm(new object[] { "UpdateProgressBarValues", 0, frameCount - 1, 1 });
            }
            if (remainBytes > 0)
            {
                frameCount++;
            }

            framePacket[DFU_Index.DFU_Index_CmdNo] = (byte)DFU_Cmd.DFU_MemFile;

            for (i = 0; i < frameCount; i++)
            {
                //evaluate the frame transfer type of the packages
                if (i == 0)
                {
                    framePacket[DFU_Index.FIDX] = DFU_ReplyCodes.DataFrameStart;
                }
                else if (i == frameCount - 1)
                {
                    framePacket[DFU_Index.FIDX] = DFU_ReplyCodes.DataFrameStop;
                }
                else
                {
                    framePacket[DFU_Index.FIDX] = DFU_ReplyCodes.DataFrame;
                }
                //send framecount
                if (i < maxFrames)
                {
                    framePacket[DFU_Index.DFU_Index_FrNo + 0] = (byte)((i >> 8) & 0xFF);
                    framePacket[DFU_Index.DFU_Index_FrNo + 1] = (byte)((i >> 0) & 0xFF);
                }
                else
                {
                    Messages.Output(false, "mem file transfer error" + Environment.NewLine, "Error");
                }

                //fill the max buffer 
                if ((i == frameCount - 1) && (remainBytes != 0))
                {
                    framePacket[DFU_Index.DFU_Index_FrLen + 0] = (byte)((remainBytes >> 24));
                    framePacket[DFU_Index.DFU_Index_FrLen + 1] = (byte)((remainBytes >> 16));
                    framePacket[DFU_Index.DFU_Index_FrLen + 2] = (byte)((remainBytes >> 8));
                    framePacket[DFU_Index.DFU_Index_FrLen + 3] = (byte)(remainBytes);
                    //copy intial source buffer data to framePacket
                    Array.Copy(arrayToSend, ((i) * frameLength), framePacket, frameHeaderLen, remainBytes);
                    // The checksum covers the 4 length bytes and the payload, so a short last
                    // frame is checked over remainBytes + 4 bytes.
                    framePacket[DFU_Index.DFU_Index_CSum] = computeChecksum(framePacket, DFU_Index.DFU_Index_FrLen, (remainBytes + 4));
                    //build packet length
                    postPacketLen = remainBytes + frameHeaderLen;
                } 
                else
                {
                    framePacket[DFU_Index.DFU_Index_FrLen + 0] = (byte)((frameLength >> 24));
                    framePacket[DFU_Index.DFU_Index_FrLen + 1] = (byte)((frameLength >> 16));
                    framePacket[DFU_Index.DFU_Index_FrLen + 2] = (byte)((frameLength >> 8));
                    framePacket[DFU_Index.DFU_Index_FrLen + 3] = (byte)(frameLength);
                    Array.Copy(arrayToSend, ((i) * frameLength), framePacket, frameHeaderLen, frameLength);
                    framePacket[DFU_Index.DFU_Index_CSum] = computeChecksum(framePacket, DFU_Index.DFU_Index_FrLen, (frameLength + 4));
                    //build packet length
                    postPacketLen = frameLength + frameHeaderLen;
                }

                //carry on
                try
                {
                    // memAlignment keeps a running total of the bytes sent, but nothing else reads
                    // it.
                    memAlignment += postPacketLen;
                    //send device with header + datapacket
                    if (UserPort.writeBytes2ComPort(framePacket, postPacketLen))
                    {
                        System.Threading.Thread.Sleep(10);
                        if (UserPort.receiveSyncSeq(DFU_ReplyCodes.SendDataReply, RcvSynTimeOut * 2, true))
                        {
                            // The file info is only sent after the last frame has been
                            // acknowledged. okFlag is set only when that info is accepted too, so
                            // the method returns true only then.
                            if (i == frameCount - 1)
                            {
                                //only send file info if complete datastream is transfered
                                if (sendMemFileInfo(arrayToSend.Length, memFileName))
                                {
                                    if (GUI.F_GUI != null)
                                    {
                                        AccessForm(new object[] { "UpdateProgressBarEnd", Messages.DownloadSuccess, System.Drawing.Color.Black });
                                    }
                                    else
                                    {
                                        try
                                        {
                                            System.Console.Write("\r{0:0} %", "100");
                                            System.Console.Write(Messages.NewLine);
                                        }
                                        catch
                                        {
                                            return(false);
                                        }
                                    }
                                    okFlag = true;
                                    failCounter++;
                                }
                                else
                                {
                                    if (GUI.F_GUI != null)
                                    {
                                        AccessForm(new object[] { "UpdateProgressBarValues", 0, 0, 0 });
                                        AccessForm(new object[] { "UpdateProgressBarSteps", Messages.DownloadFailed, System.Drawing.Color.Red });
                                    }
                                    else
                                    {
                                        System.Console.Write(Messages.NewLine);
                                        System.Console.Write(Messages.DownloadFailed);
                                    }
                                }

                            }
                            else
                            {
                                if (GUI.F_GUI != null)
                                {
                                    AccessForm(new object[] { "UpdateProgressBarSteps", "", System.Drawing.Color.Black });
                                }
                                else
                                {
                                    failCounter++;
                                    try
                                    {
                                        System.Console.Write("\r{0:0} %", ((i*100)/frameCount).ToString());
                                    }
                                    catch
                                    {
                                        UserPort.CloseComPort(UserPort.SelectedPort);
                                        return (false);
                                    }
                                }
                            }
                        }
                        else
                        {
                            //repeat sending data block i has failed, the start frame 0 included
                            if (i >= 0)
                            {
                                //repeat send data block at max 3 times
                                if (failFsidCounter > 2)
                                {
                                    failFsidCounter = 0;
                                    if (GUI.F_GUI != null)
                                    {
                                        AccessForm(new object[] { "UpdateProgressBarSteps", "", System.Drawing.Color.Black });
                                    }
                                    i = frameCount;
                                }
                                else
                                {
                                    System.Threading.Thread.Sleep(200);
                                    i--;
                                    failFsidCounter++;
                                }
                            }
                        }
                    }
                    else
                    {
                        // A failed write is retried after 100 ms. After 3 more failures, the loop
                        // is ended. i-- also applies to frame 0, which then starts again from
                        // index 0.
                        System.Threading.Thread.Sleep(100);
                        i--;
                        failCsumCounter++;
                        //repeat send of last packet at max 3
                        if (failCsumCounter > 2)
                        {
                            failCsumCounter = 0;
                            i = frameCount;
                        }
                    }
                }
                catch
                {
                    UserPort.CloseComPort(UserPort.SelectedPort);
                    return false;
                }
            }
            //close the port
            UserPort.CloseComPort(UserPort.SelectedPort);
            return okFlag;
        }
        /// <summary>
        /// transmit the mem file data with the help of SenToDataStream
        /// </summary>
        /// <param name="memDataSize">size of file</param>
        /// <param name="memDataName">memory file name</param>
        /// <returns>succ upload true or false if fails</returns>
        private bool sendMemFileInfo(int memDataSize, string memDataName)
        {
            // Layout: command number at index 0, the checksum, the 4-byte big-endian total size at
            // DFU_MemInfo_FrLen, then the name bytes. Each character is cut to its low byte.
            byte[] framePacket = new byte[memDataName.Length + 6];
            bool ret = false;

            framePacket[DFU_Index.DFU_MemInfo_FrLen + 0] = (byte)(memDataSize >> 24);
            framePacket[DFU_Index.DFU_MemInfo_FrLen + 1] = (byte)(memDataSize >> 16);
            framePacket[DFU_Index.DFU_MemInfo_FrLen + 2] = (byte)(memDataSize >> 8);
            framePacket[DFU_Index.DFU_MemInfo_FrLen + 3] = (byte)memDataSize;

            //open the port
            if (!openPort(UserPort.SelectedPort))
            {
                return false;
            }
            //write memfile info to board
            try
            {
                int packageLength;
                //fill memory file name
                for (int i = 0; ((i < memDataName.Length) && (i < Constants.PARAM_MEMNAME_LENGTH)); i++)
                {
                    framePacket[i + DFU_Index.DFU_MemInfo_FrLen + 4] = (byte)(memDataName[i]);
                }

                framePacket[DFU_Index.DFU_MemInfo_CSum] = computeChecksum(framePacket, DFU_Index.DFU_MemInfo_FrLen, memDataName.Length + 4);
                framePacket[DFU_Index.DFU_Index_CmdNo] = (byte)DFU_Cmd.DFU_MemFileInfo;
                packageLength = memDataName.Length + 6;
                // Two attempts are made. After a failed attempt the port is closed, given 500 ms,
                // and opened again before the next try.
                for (int i = 0; i < 2; i++)
                {
                    // packageLength is cast to byte, so name lengths that give a frame over 255
                    // bytes wrap around.
                    if (UserPort.writeBytes2ComPort(framePacket, (byte)packageLength))
                    {
                        System.Threading.Thread.Sleep(10);
                        if (UserPort.receiveSyncSeq(DFU_ReplyCodes.DONE, RcvSynTimeOut, true))
                        {
                            ret = true;
                            break;
                        }
                        UserPort.CloseComPort(UserPort.SelectedPort);
                        System.Threading.Thread.Sleep(500);
                        UserPort.OpenComPort(UserPort.SelectedPort);
                        ret = false;
                    }
                    else
                    {
                        UserPort.CloseComPort(UserPort.SelectedPort);
                        System.Threading.Thread.Sleep(500);
                        UserPort.OpenComPort(UserPort.SelectedPort);
                        ret = false;
                    }
                }
            }
            catch
            {
                UserPort.CloseComPort(UserPort.SelectedPort);
                return false;
            }
            //close the port
            UserPort.CloseComPort(UserPort.SelectedPort);
            return ret;
        }
        /// <summary>
        /// test audio device
        /// </summary>
        /// <returns>error code</returns>
        public byte[] testDevice()
        {
            // ret[0] holds the device's reply code or an error code, and ret[1] holds the second
            // reply byte. It expects the port to be open already.
            byte[] ret = new byte[2];
            byte[] sendRemCmd = new byte[1];
            byte[] rcvBuffer = new byte[2];

            ret[0] = DFU_ReplyCodes.ERR;
            sendRemCmd[0] = (byte)DFU_Cmd.DFU_Test;
            try
            {
                if (UserPort.writeBytes2ComPort(sendRemCmd, 1))
                {
                    // Waits 500 ms after the test command before reading the 2-byte reply, which
                    // gets up to 2000 ms.
                    System.Threading.Thread.Sleep(500);
                    if (UserPort.receiveSyncSeq(ref rcvBuffer, 2, 2 * RcvSynTimeOut))
                    {
                        Array.Copy(rcvBuffer, 0, ret, 0, 2);
                    }
                    else
                    {
                        ret[0] = DFU_ReplyCodes.ERR_Timeout;
                    }
                }
                else
                {
                    ret[0] = DFU_ReplyCodes.ERR_Timeout;
                }
            }
            catch
            {
                ret[0] = DFU_ReplyCodes.ERR_Timeout;
                return ret;
            }
            return ret;
        }
        /// <summary>
        /// reset the device
        /// </summary>
        /// <returns>true if reset succsefull otherwise false</returns>
        public bool resetDevice()
        {
            return UserPort.SentReset();
        }
        /// <summary>
        /// read file as byte array
        /// </summary>
        /// <param name="fileName">bin file</param>
        /// <returns>array with bin file</returns>
        public byte[] fileToByteArray(string fileName)
        {
            // Returns null if the file cannot be read, after showing the exception in a message
            // box. Callers must check for null.
            byte[] fileData = null;
            try
            {
                FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                BinaryReader binaryReader = new BinaryReader(fs);
                long numBytes = new FileInfo(fileName).Length;
                // The length is cast to int, so files of 2 GB or more cannot be read in one piece
                // this way.
                fileData = binaryReader.ReadBytes((int)numBytes);
                fs.Close();
                fs.Dispose();
                binaryReader.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return fileData;
        }
        /// <summary>
        /// open port by name
        /// </summary>
        /// <param name="Port2Open">serialport string</param>
        /// <returns>true --> new comport settings set</returns>
        public bool openPort(System.IO.Ports.SerialPort Port2Open)
        {
            const byte conDelay = 200;
            // Tries to open the port 3 times, 200 ms apart, which covers a port that is still
            // being released after the last close.
            for (byte i = 0; i < 3; i++)
            {
                if (UserPort.OpenComPort(Port2Open) == true)
                {
                    return true;
                }
                System.Threading.Thread.Sleep(conDelay);
            }
            return false;
        }
        /// <summary>
        /// calculate the 8-bit 2's complement checksum of a buffer section
        /// </summary>
        /// <param name="buffer"> data buffer</param>
        /// <param name="offset"> offset in buffer</param>
        /// <param name="calc_len"> give information about buffer length for calculation</param>
        /// <returns>checksum in byte</returns>
        public byte computeChecksum(byte[] buffer, int offset, int calc_len)
        {
            // Example: the bytes 0x10 and 0x20 add up to 0x30, and its negation gives 0xD0. Adding
            // the covered bytes and the checksum always gives 0 modulo 256.
            int chkSum = 0;
            for (int i = offset; i < offset + calc_len; i++)
            {
                chkSum += buffer[i];
            }
            chkSum = -(chkSum);
            return ((byte)(chkSum & 0xff));
        }
        /// <summary>
        /// convert a byte array to a string
        /// </summary>
        /// <param name="buff"></param>
        /// <param name="index"></param>
        /// <param name="buffLen"></param>
        /// <returns></returns>
        public string getstring(byte[] buff, int index, int buffLen)
        {
            // Decodes the bytes as UTF-8. Invalid sequences become replacement characters instead
            // of causing an error.
            return (System.Text.Encoding.UTF8.GetString(buff, index, buffLen));
        }
        #region Reset target
        /// <summary>
        /// set RTS and DTR lines
        /// </summary>
        /// <param name="DTR"> set DTR line</param>
        /// <param name="RTS"> set RTS line</param>
        /// <param name="Mode">open for hardware reset</param>
        public void ctrl_modem_lines(bool DTR, bool RTS, byte Mode)
        {
            try
            {
                UserPort.SelectedPort.RtsEnable = RTS;
                UserPort.SelectedPort.DtrEnable = DTR;
                //do this only for hardware reset
                if (Mode == 'R')
                {
                    //exchange the DTR and RTS lines (crossover cable e.g. Keyspan USA28Xg)
                    bool temp = UserPort.SelectedPort.RtsEnable;
                    UserPort.SelectedPort.RtsEnable = UserPort.SelectedPort.DtrEnable;
                    UserPort.SelectedPort.DtrEnable = temp;
                }
            }
            catch
            {
                //nothing
            }
        }
        /// <summary>
        /// reset the target device
        /// </summary>
        /// <param name="Mode"> user or programming mode</param>
        public void reset_target(byte Mode)
        {
            try
            {
                UserPort.OpenComPort(UserPort.SelectedPort);
                // 'S' pulses DTR for 200 ms with RTS held, then releases RTS 500 ms later. 'T'
                // pulses DTR alone for 200 ms. Both pass mode 'Q', so the lines are never swapped
                // here. The port is left open afterwards.
                if (Mode == 'S')
                {
                    ctrl_modem_lines(true, true, (byte)'Q');
                    System.Threading.Thread.Sleep(200);
                    ctrl_modem_lines(false, true, (byte)'Q');
                    System.Threading.Thread.Sleep(500);
                    ctrl_modem_lines(false, false, (byte)'Q');
                }
                else if (Mode == 'T')
                {
                    ctrl_modem_lines(true, false, (byte)'Q');
                    System.Threading.Thread.Sleep(200);
                    ctrl_modem_lines(false, false, (byte)'Q');
                    System.Threading.Thread.Sleep(100);
                }
            }
            catch (Exception)
            {
                //nothing
            }
        }
        #endregion
    }
}
