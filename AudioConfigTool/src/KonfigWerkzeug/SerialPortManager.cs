using System.Windows.Forms;
using System.IO.Ports;
using System;
using System.Threading;

namespace KonfigWerkzeug
{
    //Manage all comport operations: open, close, write.
    public class SerialPortManager
    {
        /// <summary>
        /// Shared receive buffer. DataReceived fills it from index datareceived, and the readers
        /// consume it from index dataread.
        /// </summary>
        byte[] usbReadArray = new byte[2048];
        internal static bool comPortExists = true;
        /// <summary>
        /// Count of bytes written into usbReadArray since the last reset. Both receive methods and
        /// writeBytes2ComPort reset or read it.
        /// </summary>
        static int datareceived = 0;
        SerialPort m_previousPort = new SerialPort();
        SerialPort m_selectedPort = new SerialPort();
        static int dataread = 0;
        // Guards usbReadArray and datareceived between the serial event thread and the waits.
        static readonly object receiveLock = new object();
        internal byte testVar;
        // Mono never raises DataReceived, so there the waits below poll it.
        static readonly bool pollDataReceived = Type.GetType("Mono.Runtime") != null;

        internal bool PortChanged
        {
            get { return m_portChanged; }
            set { m_portChanged = value; }
        }

        internal SerialPort PreviousPort
        {
            get { return m_previousPort; }
            set { m_previousPort = value; }
        }

        internal SerialPort SelectedPort
        {
            get { return m_selectedPort; }
            set { m_selectedPort = value; }
        }

        private bool m_portChanged;

        #region Events

        internal delegate void UserInterfaceDataEventHandler(string action, string formText, System.Drawing.Color textColor);
        internal static event UserInterfaceDataEventHandler UserInterfaceData;
        private static event SerialDataReceivedEventHandler SerialDataReceivedEventHandler;

        #endregion

        #region Serial Port

        /// <summary>
        /// Sets up serial port to the selected parameters
        /// </summary>
        internal bool OpenComPort(SerialPort portToOpen)
        {
            bool funcReturn = false;
            // The handler is built again on every open. It is attached only when the port actually
            // opens, and an earlier one is detached first, so a reopened port keeps one subscription.
            SerialDataReceivedEventHandler = new System.IO.Ports.SerialDataReceivedEventHandler(DataReceived);
            try
            {
                if (comPortExists)
                {
                    if (PreviousPort.IsOpen)
                    {
                        CloseComPort(PreviousPort);
                    }

                    // PortChanged forces a reopen after an earlier error, even if the port still
                    // reports open.
                    if (!portToOpen.IsOpen | PortChanged)
                    {
                        portToOpen.Open();

                        if (portToOpen.IsOpen)
                        {
                            // Timeouts are set only after a successful Open.
                            portToOpen.ReadTimeout = 5000;
                            portToOpen.WriteTimeout = 5000;
                            portToOpen.DataReceived -= SerialDataReceivedEventHandler;
                            portToOpen.DataReceived += SerialDataReceivedEventHandler;

                            if (UserInterfaceData != null)
                            {
                                UserInterfaceData("DisplayStatus", "", System.Drawing.Color.Black);
                            }
                            funcReturn = true;
                            PortChanged = false;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any open failure marks the port as changed, so the next write tries to open it
                // again.
                PortChanged = true;
            }
            return funcReturn;
        }

        internal bool CloseComPort(SerialPort portToClose)
        {
            bool funcReturn = false;
            try
            {
                if (UserInterfaceData != null)
                {
                    UserInterfaceData("DisplayStatus", "", System.Drawing.Color.Black);
                }

                if (portToClose != null)
                {
                    if (portToClose.IsOpen)
                    {
                        // The base stream is closed before the port.
                        GC.SuppressFinalize(portToClose);
                        GC.SuppressFinalize(portToClose.BaseStream);
                        portToClose.BaseStream.Close();
                        portToClose.Close();
                    }
                    // Returns true only if the port ends up closed. A null port gives false.
                    if (!portToClose.IsOpen)
                    {
                        funcReturn = true;
                    }
                }
            }
            catch
            {
                PortChanged = true;                
            }
            return funcReturn;
        }

        

        public bool SentReset()
        {
            try
            {
                if (comPortExists)
                {
                    if (!OpenComPort(SelectedPort) && !SelectedPort.IsOpen)
                    {
                        return false;
                    }

                    // Pulsing DTR high for 200 ms serves as the device reset. The one-second wait
                    // afterwards gives the device time before the next access.
                    SelectedPort.DtrEnable = true;
                    Thread.Sleep(200);
                    SelectedPort.DtrEnable = false;

                    CloseComPort(SelectedPort);

                    Thread.Sleep(1000);

                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch (System.UnauthorizedAccessException)
            {
                return false;
            }
            catch (System.InvalidOperationException)
            {
                PortChanged = true;
                return false;
            }
        }

        internal bool WriteToComPort(string textToWrite)
        {
            bool funcReturn = false;
            try
            {
                // The port is opened lazily before each write. If opening fails, the method
                // returns false without writing.
                if (!SelectedPort.IsOpen | PortChanged)
                {
                    OpenComPort(SelectedPort);
                }
                if (SelectedPort.IsOpen)
                {
                    SelectedPort.Write(textToWrite);
                    funcReturn = true;
                }
            }
            catch
            {
                PortChanged = true;                
            }
            return funcReturn;
        }


        internal bool writeBytes2ComPort(byte[] bytesToWrite, int bytenumb)
        {
            bool funcReturn = false;
            int controlByteSize = 4; 
            // Frame layout: "::", a 16-bit big-endian length, then the payload. For example, 300
            // bytes give the header 0x3A 0x3A 0x01 0x2C. The length must fit in 16 bits and must
            // not exceed bytesToWrite.Length.
            byte[] writeBytes = new byte[bytenumb + controlByteSize];
            writeBytes[0] = (byte)':';
            writeBytes[1] = (byte)':';
            writeBytes[2] = (byte)(bytenumb >> 8);      // enthält die oberen 8 Bits
            writeBytes[3] = (byte)(bytenumb & 0x00ff);  // enthält die unteren 8 Bits
            // This copy sits outside the try, so a bytenumb larger than the array throws to the
            // caller instead of returning false.
            Array.Copy(bytesToWrite,0,writeBytes,controlByteSize,bytenumb);
            
            try
            {
                if (!SelectedPort.IsOpen | PortChanged)
                {
                    OpenComPort(SelectedPort);
                }
                if (SelectedPort.IsOpen)
                {
                    try
                    {
                        // The receive counters and both buffers are cleared before sending, so any
                        // reply is read from the start of usbReadArray.
                        datareceived = 0;
                        dataread = 0;
                        SelectedPort.DiscardInBuffer();
                        SelectedPort.DiscardOutBuffer();
                        SelectedPort.Write(writeBytes, 0, writeBytes.Length);
                        funcReturn = true;
                    }
                    catch
                    {
                        funcReturn = false;
                    }
                }
            }
            catch               
            {
                funcReturn = false;
            }
            return funcReturn;
        }

        /* receiveSyncSeq waits for a specific response in usbReadArray or times out.
         * ack - specific byte that is expected as the first value in usbReadArray
         * timeout - timeout in miliseconds that should pass before the function returns with false
         * clear_flag - indicates, if the whole byte-array should be cleared after each check.
         */
        public bool receiveSyncSeq(byte ack, double timeout, bool clear_flag)
        {
            long tout = 0;
            try
            {
                do
                {
                    if (pollDataReceived) DataReceived(SelectedPort, null);
                    // Only the first byte of the buffer is checked. With clear_flag set, the
                    // buffer is wiped on every poll, so the ack has to arrive between two checks.
                    bool res;
                    lock (receiveLock)
                    {
                        res = (usbReadArray[0] == ack);
                        if (clear_flag) Array.Clear(usbReadArray, 0, usbReadArray.Length);
                        // Resetting the count lets the next received chunk be written from index 0
                        // again.
                        datareceived = 0; // read received data
                    }
                    if (res)
                        return true;
                    else
                    {
                        Thread.Sleep(10);
                        // The time is counted in sleep steps, so the real wait is at least timeout
                        // plus up to one extra 10 ms step, and more if the thread is delayed.
                        tout += 10;
                    }
                } while (tout <= timeout);
                return false;
            }
            catch
            {
                return false;
            }

        }

        /* receiveSyncSeq waits for a specific number of bytes to be read in the receive buffer.
         * BytesToRead - byte array that is to be filled with the data that has been received
         * RcvBytesNumb - number of bytes that are expected
         * timeout - timeout in miliseconds that should pass before the function returns with false
         */
        public bool receiveSyncSeq(ref byte[] BytesToRead, int RcvBytesNumb, double timeout)
        {
            double tout = 0.0;
            try
            {
                do
                {
                    if (pollDataReceived) DataReceived(SelectedPort, null);
                    // Waits until at least RcvBytesNumb unread bytes are present, then consumes
                    // them in order. BytesToRead must hold at least RcvBytesNumb bytes.
                    bool res = ((datareceived - dataread) >= RcvBytesNumb);
                    if (res)
                    {
                        Array.Copy(usbReadArray,dataread, BytesToRead, 0, RcvBytesNumb);
                        dataread += RcvBytesNumb;
                        return true;
                    }
                    else
                    {
                        Thread.Sleep(10);
                        tout += 10.0;
                    }
                } while (tout <= timeout );
                return false;
            }
            catch
            {
                return false;
            }
        }



        /// <summary>
        /// Reads the data from the buffer into the receive byte array
        /// </summary>
        internal void DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                if (SelectedPort.IsOpen)
                {
                    int i = SelectedPort.BytesToRead;
                    // A chunk larger than the whole buffer is ignored. Such bytes stay in the
                    // driver buffer until the next event.
                    if (i == 0 || i > usbReadArray.Length) return;

                    // Appends at datareceived. If datareceived + i exceeds 2048, Read throws and
                    // the catch resets the count to zero.
                    lock (receiveLock)
                    {
                        int rd = SelectedPort.Read(usbReadArray, datareceived, i);
                        // Only the bytes actually read, rd, are counted.
                        if (rd != 0)
                            datareceived += rd;
                    }
                }
                else
                {
                    OpenComPort(SelectedPort);
                }
            }
            catch 
            {
                // After a read error, later bytes are written from the start of the buffer again.
                datareceived = 0;
            }

        }

        #endregion
    }
}
