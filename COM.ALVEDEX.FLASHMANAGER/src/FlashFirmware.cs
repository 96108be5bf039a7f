/*
 * Flashes a firmware image to a device over a serial port by running an embedded programmer
 * executable and turning its console output into progress and status events. StartFlashProgress
 * checks the file and port, resets the per-run state and starts a BackgroundWorker. That worker
 * extracts the executable to a temporary folder, starts it and blocks until the process has
 * exited. Output lines arrive on another thread, which updates _percentage and _newStatus and
 * calls ReportProgress, so subscribers hear about changes only through ProgressChanged. On exit, a
 * run that reached 100 percent pulses DTR to reset the device, the temporary executable is deleted
 * and the waiting worker is released.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using COM.ALVEDEX.FLASHMANAGER.Properties;
using System.Threading;
using System.Diagnostics;
using System.ComponentModel;
using System.IO;
using COM.ALVEDEX.FLASHMANAGER.CustomEventArgs;
using System.IO.Ports;

namespace COM.ALVEDEX.FLASHMANAGER
{
    /// <summary>
    /// Stages and failure causes that ProgressChanged turns into status messages; failure causes
    /// also trigger a FAILED message and a zero percentage.
    /// </summary>
    public enum StatusType
    {
        NONE,
        STARTED,
        TRANSFERRING_DATA,
        RESET_DEVICE,
        COMPLETED,
        CABLE_REMOVED_WHILE_TRANSFERRING,
        CABLE_REMOVED_WHILE_FLASHING,
        CABLE_NOT_CONNECTED,
        OTHER_CONNECTION_ERROR,
        FAILED
    }
    public class FlashFirmware
    {
        /// <summary>
        /// Unclamped computed progress, which can exceed 100; reaching 100 gates the device reset
        /// on exit and the completion message.
        /// </summary>
        private float _percentage;
        /// <summary>
        /// Number of "Line" responses seen in the current run; each one counts as 45 bytes sent.
        /// </summary>
        private int _totalResponses;
        /// <summary>
        /// Parsed from the programmer's "Image size : " line and zero until that line arrives.
        /// </summary>
        private int _totalBinaryImageSize;
        
        private string _firmwarePath = string.Empty;
        private string _comPort = string.Empty;
        /// <summary>
        /// Flash baud rate and oscillator are kept as strings because they are only used to build
        /// the command line.
        /// </summary>
        private string _flashBaudRate = string.Empty;
        private string _oscillator = string.Empty;
        private string _flashProgramPath = string.Empty;

        private Process _flashProcess;
        private List<string> _logProtocol;

        /// <summary>
        /// Baud rate for the port probe in StartFlashProgress and for the DTR reset.
        /// </summary>
        private int _normalBaudRate;
        /// <summary>
        /// DoWork waits on this event and Exited sets it; StartFlashProgress resets it so every run
        /// waits again.
        /// </summary>
        private ManualResetEvent _flashProcessCompleted = new ManualResetEvent(false);
        private BackgroundWorker _bgFlashDevice;

       /// <summary>
        /// Delegate PercentageChanged
        /// </summary>
        /// <param name="pa"></param>
        public delegate void PercentageChangingHandler(object sender, PercentageChangedArgs pa);

        /// <summary>
        /// Event to know if the progress has been changed
        /// </summary>
        public event PercentageChangingHandler PercentageChanged;


        /// <summary>
        /// Delegate StatusChanged
        /// </summary>
        /// <param name="sa"></param>
        public delegate void StatusChangingHandler(object sender, StatusChangedArgs sa);

        /// <summary>
        /// Event to know if the status has been changed
        /// </summary>
        public event StatusChangingHandler FlashStatusChanged;
        /// <summary>
        /// The output thread writes _newStatus, and ProgressChanged copies it into _oldStatus after
        /// announcing it, so each status is announced only once.
        /// </summary>
        private StatusType _newStatus;
        private StatusType _oldStatus;

        /// <summary>
        /// Instance of flashing process
        /// </summary>
        /// <param name="firmwareFilePath"></param>
        /// <param name="comPort"></param>
        /// <param name="flashBaudRate"></param>
        /// <param name="oscillator"></param>
        /// <param name="normalBaudRate"></param>
        public FlashFirmware(string firmwareFilePath, string comPort, int flashBaudRate, int oscillator, int normalBaudRate)
        {
            _bgFlashDevice = new BackgroundWorker();
            // Must be true, or ReportProgress throws InvalidOperationException.
            _bgFlashDevice.WorkerReportsProgress = true;
            _bgFlashDevice.DoWork += new DoWorkEventHandler(_bgFlashDevice_DoWork);
            _bgFlashDevice.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_bgFlashDevice_RunWorkerCompleted);
            _bgFlashDevice.ProgressChanged += new ProgressChangedEventHandler(_bgFlashDevice_ProgressChanged);

            _flashProcess = new Process();
            // EnableRaisingEvents is required for Exited to fire, and UseShellExecute must be
            // false for stdout and stderr to be redirected.
            _flashProcess.EnableRaisingEvents = true;
            _flashProcess.StartInfo.CreateNoWindow = true;
            _flashProcess.StartInfo.UseShellExecute = false;
            _flashProcess.StartInfo.RedirectStandardOutput = true;
            _flashProcess.StartInfo.RedirectStandardError = true;
            _flashProcess.Exited += new EventHandler(_flashProcess_Exited);
            _flashProcess.OutputDataReceived += new DataReceivedEventHandler(_flashProcess_OutputDataReceived);
            
            _firmwarePath = firmwareFilePath;
            _flashBaudRate = flashBaudRate.ToString();
            _normalBaudRate = normalBaudRate;
            _oscillator = oscillator.ToString();
            _comPort = comPort;
            _logProtocol = new List<string>();
        }

        /// <summary>
        /// Starts the real eventual flash process by calling lpcprog.exe
        /// Flash the firmware and collects the complete log of lpcprog.exe
        /// </summary>
        public void StartFlashProgress()
        {
            // These checks throw on the caller's thread before any background work starts.
            if (!File.Exists(_firmwarePath))
            {
                throw new FileNotFoundException("The file you've provided doesn't exists!");
            }

            string[] ports = SerialPort.GetPortNames();
            // Exact, case-sensitive comparison against the system's port names, such as "COM3".
            IEnumerable<string> matchingPorts = ports.Where(port => port == _comPort);
            if (!matchingPorts.Any())
            {
                throw new Exception("The specified COM Port doesn't exist!");
            }

            try
            {
                // Opening and closing the port once detects another program holding it; any
                // failure to open is reported as "port already open".
                SerialPort p = new SerialPort(_comPort, _normalBaudRate);
                p.Open();
                p.Close();
            }
            catch (Exception)
            {
                throw new Exception("Port already open! Please disconnect all open connections of the specified COM-Port.");
            }

            // Clears all state from the previous run before the worker starts, including the log.
            _newStatus = StatusType.NONE;
            _oldStatus = StatusType.NONE;
            _percentage = 0.0f;
            _totalResponses = 0;
            _totalBinaryImageSize = 0;
            _logProtocol = new List<string>();
            _flashProcessCompleted.Reset();
            // RunWorkerAsync throws InvalidOperationException if a previous run is still busy.
            _bgFlashDevice.RunWorkerAsync();
        }

        //this method is called when the process started by StartFlashProgress method
        //is completed
        private void _bgFlashDevice_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The completion message is raised only when the last computed percentage reached 100;
            // failed runs end without it.
            if (_percentage >= 100.0f)
            {
                StatusChangedArgs sa = new StatusChangedArgs("(Step 4 of 4) COMPLETED");
                FlashStatusChanged?.Invoke(this, sa);
            }
        }

        private void _bgFlashDevice_DoWork(object sender, DoWorkEventArgs e)
        {
            _newStatus = StatusType.STARTED;
            // Reporting 0 makes ProgressChanged announce step 1.
            _bgFlashDevice.ReportProgress(0);

            // Must run before Start, because it sets StartInfo.FileName to the extracted
            // executable.
            TemporaryAccess();

            // Builds, for example, -debug5 -control "C:\fw\app.hex" COM3 115200 12000; the
            // firmware path is quoted so spaces survive.
            _flashProcess.StartInfo.Arguments = @"-debug5 -control " + "\"" + _firmwarePath + "\""  + " " + _comPort + " " + _flashBaudRate + " " + _oscillator + "";
            _flashProcess.Start();
            // From here each stdout line is delivered to _flashProcess_OutputDataReceived on a
            // thread-pool thread.
            _flashProcess.BeginOutputReadLine();
            // The error stream is only drained, so a full pipe never blocks the programmer.
            _flashProcess.StandardError.ReadToEndAsync();

            try
            {
                // Blocks the worker thread until Exited has finished its reset and cleanup, so
                // RunWorkerCompleted sees the final _percentage.
                _flashProcessCompleted.WaitOne();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs through the BackgroundWorker, on the synchronization context of the thread that
        /// started it when one exists, and raises both public events.
        /// </summary>
        private void _bgFlashDevice_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            bool flashFailed = false;
            int newPercentage = e.ProgressPercentage;

            // Only the reported value is clamped; _percentage keeps its raw value. For example, a
            // 4510-byte image after 101 responses gives 4545 / 4510 = 100.7, which is cast to 100.
            if (newPercentage > 100)
            {
                newPercentage = 100;
            }

            PercentageChangedArgs pa = new PercentageChangedArgs(newPercentage);
            PercentageChanged?.Invoke(this, pa);

            // Repeated TRANSFERRING_DATA reports only update the percentage; a message goes out
            // only when the status differs from the last one announced.
            if (_newStatus != _oldStatus)
            {
                _oldStatus = _newStatus;
                string message = string.Empty;
                switch (_newStatus)
                {
                    case StatusType.STARTED:
                        message = "(Step 1 of 4) TRY TO START FLASH PROGRESS...";
                        break;
                    case StatusType.TRANSFERRING_DATA:
                        message = "(Step 2 of 4) TRANSFERRING DATA TO DEVICE";
                        break;
                    case StatusType.RESET_DEVICE:
                        message = "(Step 3 of 4) RESETTING DEVICE";
                        break;
                    // These four failure causes also raise a separate "FLASH PROGRESS FAILED"
                    // message and a zero percentage after their own message.
                    case StatusType.OTHER_CONNECTION_ERROR:
                        message = "CONNECTION ERROR";
                        flashFailed = true;
                        break;
                    case StatusType.CABLE_REMOVED_WHILE_TRANSFERRING:
                        message = "CABLE REMOVED WHILE TRANSFERRING";
                        flashFailed = true;
                        break;
                    case StatusType.CABLE_REMOVED_WHILE_FLASHING:
                        message = "CABLE REMOVED WHILE FLASHING";
                        flashFailed = true;
                        break;
                    case StatusType.CABLE_NOT_CONNECTED:
                        message = "CABLE NOT CONNECTED";
                        flashFailed = true;
                        break;
                    case StatusType.FAILED:
                        message = "FLASH PROGRESS FAILED";
                        // Zeroing _percentage keeps Exited from resetting the device and
                        // RunWorkerCompleted from reporting completion.
                        _percentage = 0.0f;
                        break;
                    default:
                        break;

                }
                StatusChangedArgs sa = new StatusChangedArgs(message);
                FlashStatusChanged?.Invoke(this, sa);

                if (flashFailed)
                {
                    StatusChangedArgs fsa = new StatusChangedArgs("FLASH PROGRESS FAILED");
                    FlashStatusChanged?.Invoke(this, fsa);
                    PercentageChangedArgs fpa = new PercentageChangedArgs(0);
                    PercentageChanged?.Invoke(this, fpa);
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread for each output line. At end of stream e.Data is null, and
        /// the resulting exception, like a failed int.Parse, is swallowed by the catch below.
        /// </summary>
        private void _flashProcess_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            try
            {
                // Every line is kept in the log, including lines the checks below do not
                // recognize.
                this._logProtocol.Add(e.Data.ToString());

                if (e.Data.ToString().StartsWith("Image size : "))
                {
                    // For example, "Image size : 4500" sets the image size to 4500.
                    this._totalBinaryImageSize = int.Parse(e.Data.ToString().Replace("Image size : ", ""));
                }
                else if (e.Data.ToString().StartsWith("Line"))
                {
                    this._totalResponses++;
                    // Each "Line" response stands for 45 bytes sent, so progress is responses * 45
                    // / image size; for a 4500-byte image the 100th response gives 100 * 45 / 4500
                    // = 1.0, then 100 after scaling. If no "Image size" line came first the
                    // divisor is zero and the float result is infinity or NaN.
                    this._percentage = (float)(this._totalResponses * 45) / (float)this._totalBinaryImageSize;
                    this._percentage = this._percentage * 100;
                    // Truncates rather than rounds, so 99.9 is reported as 99.
                    int percentage = (int)this._percentage;

                    // ProgressChanged keeps the status it announced last, so it announces a status
                    // only once even though every transfer line reports progress.
                    _newStatus = StatusType.TRANSFERRING_DATA;
                    _bgFlashDevice.ReportProgress(percentage);
                }
                else if (e.Data.ToString().Contains("Error") || e.Data.ToString().Equals("E"))
                {
                    if (e.Data.ToString().Equals("E"))
                    {
                        _newStatus = StatusType.CABLE_REMOVED_WHILE_FLASHING;
                    }
                    else if (e.Data.ToString().StartsWith("Can't open COM-Port") && e.Data.ToString().EndsWith("Error: 2"))
                    {
                        _newStatus = StatusType.CABLE_NOT_CONNECTED;
                    }
                    else if (e.Data.ToString().StartsWith("Can't open COM-Port") && e.Data.ToString().EndsWith("Error: 5"))
                    {
                        _newStatus = StatusType.CABLE_REMOVED_WHILE_TRANSFERRING;
                    }
                    else
                    {
                        _newStatus = StatusType.OTHER_CONNECTION_ERROR;
                    }

                    // The percentage is unchanged; this report exists so that ProgressChanged runs
                    // and announces the failure status.
                    int percentage = (int)this._percentage;
                    _bgFlashDevice.ReportProgress(percentage);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Raised on a thread-pool thread once the programmer exits. Only a run that reached 100
        /// percent resets the device.
        /// </summary>
        private void _flashProcess_Exited(object sender, EventArgs e)
        {
            if (_percentage >= 100.0f)
            {
                try
                {
                    ResetDevice();
                }
                catch (Exception)
                {
                    // The port could not be opened for the reset (cable removed or port busy):
                    // a connection error, not a completed flash; the cleanup below still runs.
                    _newStatus = StatusType.OTHER_CONNECTION_ERROR;
                    _percentage = 0.0f;
                    // ProgressChanged then announces the connection error together with the FAILED
                    // message.
                    _bgFlashDevice.ReportProgress(0);
                }
            }

            _flashProcess.CancelOutputRead();
            Thread.Sleep(2000);
            // remove temporary flash program
            RemoveTemporaryAccess();
            // signal that the flash process has completed
            _flashProcessCompleted.Set();
        }

        /// <summary>
        /// Opens the port at the normal baud rate and holds DTR high for 200 ms to reset the
        /// device. Open throws if the port is unavailable, and the caller catches that.
        /// </summary>
        private void ResetDevice()
        {
            // ProgressChanged last announced TRANSFERRING_DATA, so it announces step 3.
            _newStatus = StatusType.RESET_DEVICE;
            // The last status announced was TRANSFERRING_DATA, so this report produces the step 3
            // message.
            _bgFlashDevice.ReportProgress(100);

            SerialPort normal_port = new SerialPort(_comPort, this._normalBaudRate);
            if (!normal_port.IsOpen)
            {
                normal_port.Open();
            }
            normal_port.DtrEnable = true;
            Thread.Sleep(200);
            normal_port.DtrEnable = false;
            normal_port.Close();

            // Exited does no cleanup until this pause has passed.
            Thread.Sleep(1000);
        }

        /// <summary>
        /// Writes the embedded executable's bytes into a freshly created random folder under the
        /// temp path, so CreateNew does not collide with an earlier copy. An exception here ends
        /// DoWork before the process starts.
        /// </summary>
        private void TemporaryAccess()
        {
            byte[] flashProgramm = new byte[Resources.lpcprog.Length];
            Resources.lpcprog.CopyTo(flashProgramm, 0);

            string directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(directory);
            _flashProgramPath = Path.Combine(directory, "lpcprog.exe");
            using (FileStream fs = new FileStream(_flashProgramPath, FileMode.CreateNew, FileAccess.Write, FileShare.None))
            {
                fs.Write(flashProgramm, 0, flashProgramm.Length);
            }
            _flashProcess.StartInfo.FileName = _flashProgramPath;
        }

        /// <summary>
        /// Returns early if no executable has been extracted yet. It deletes the executable, then
        /// deletes its folder only if the folder is empty.
        /// </summary>
        private void RemoveTemporaryAccess()
        {
            if (string.IsNullOrEmpty(_flashProgramPath))
                return;
            if (File.Exists(_flashProgramPath))
                File.Delete(_flashProgramPath);
            string directory = Path.GetDirectoryName(_flashProgramPath);
            if (Directory.Exists(directory) && !Directory.EnumerateFileSystemEntries(directory).Any())
                Directory.Delete(directory);
        }
    }
}
