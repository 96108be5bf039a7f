/* -----------------------------------------------
 * ISPWrapper.cs
 * Handles all external ISP commands
 * ------------------------------------------------ */
using System;
using System.Linq;
using System.Diagnostics;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;

namespace KonfigWerkzeug
{
    public class ISPWrapper
    {
        #region "Variables"

        private Process FlashProcess;
        /// <summary>
        /// Budget of read-loop passes, not of time, allowed before the first "Line" progress output
        /// appears. Flash counts it down once per pass, opens the user COM port again when half is
        /// left and kills the programmer when none is left.
        /// </summary>
        private int FL_attemps = 100000;
        /// <summary>
        /// Raised with a command name such as "UpdateStatusBox" or "UpdateProgressBarEnd" as the
        /// first argument, followed by that command's values. Flash raises it only when not in
        /// console mode.
        /// </summary>
        internal static event AccessFormDelegate AccessForm;

        internal delegate void AccessFormDelegate(params object[] Args);

        #endregion
        #region "Constructor of class 'ISPWrapper'"

        /// <summary>
        /// Constructor of class 'ISPWrapper'
        /// </summary>
        public ISPWrapper()
        {
            // A single Process object is created here and started again on every retry in Flash,
            // so its arguments carry over between attempts.
            FlashProcess = new Process();
            // The programmer executable is found in the "includes" folder under the application's
            // base directory, not under the current working directory.
            FlashProcess.StartInfo.FileName = AppDomain.CurrentDomain.BaseDirectory + "includes\\lpcprog.exe";
            FlashProcess.StartInfo.CreateNoWindow = true;
            FlashProcess.StartInfo.UseShellExecute = false;
            // Both streams must be redirected because Flash reads standard output line by line and
            // drains standard error. Redirection needs UseShellExecute set to false.
            FlashProcess.StartInfo.RedirectStandardOutput = true;
            FlashProcess.StartInfo.RedirectStandardError = true;
            FlashProcess.EnableRaisingEvents = true;
        }
        #endregion
        #region "FlashingCommands"

        /// <summary>
        /// Must be called before Flash, because Start uses whatever arguments are set at that
        /// moment. Does nothing if Process was set to null.
        /// </summary>
        public void SetArguments(string Arguments)
        {
            if (null != this.FlashProcess)
            {
                this.FlashProcess.StartInfo.Arguments = Arguments;
            }
        }

        /// <summary>
        /// Replacing the process here also replaces the one Flash starts, including its start
        /// settings.
        /// </summary>
        public Process Process
        {
            get { return this.FlashProcess; }
            set { this.FlashProcess = value; }
        }

        /// <summary>
        /// Runs the programmer and parses its output. It returns 0 once a "Download" line is seen,
        /// 2 when the pre-progress budget runs out, and 1 otherwise. IsConsole sends messages to
        /// the console instead of raising AccessForm and showing dialogs.
        /// </summary>
        public int Flash(Boolean IsConsole)
        {
            // Set only by a "Can't open COM-Port ... Error: 5" line, which makes the outer loop
            // restart the programmer.
            Boolean ComConnectionLost;
            int BackVal = 1;
            int attempts = 0;

            // Declared outside the retry loop, so the countdown continues across restarts instead
            // of resetting for each attempt.
            int k = this.FL_attemps;
            // Once true, it stays true for the rest of the call, so the countdown is never used
            // again, even after a restart.
            Boolean progressStarted = false;
            
            
            // Makes at most 100 attempts. It repeats only while the last attempt ended on the
            // COM-port "Error: 5" line.
            do
            {
                ComConnectionLost = false;

                attempts++;
                try
                {
                    // If the start throws, the method gives up at once with 1 and does not retry.
                    this.FlashProcess.Start();
                }
                catch
                {
                    if (IsConsole)//Console
                    {
                        Console.Write(Messages.FlashProcessError + Messages.FlashFailed);
                    }
                    else//Interface
                    {
                        AccessForm("UpdateStatusBox", Messages.FlashProcessError + Messages.FlashFailed);
                        Messages.ErrorDialog(Messages.FlashProcessError + Messages.FlashFailed);
                    }
                    return BackVal;
                }
                // The error stream is only drained, so a full pipe never blocks the programmer.
                this.FlashProcess.StandardError.ReadToEndAsync();
                // Reset on each attempt, so the progress of a restarted run starts again from
                // zero.
                int img_size = 0;
                int curr_pos = 0;
                float MyProgPercent = 0;

                //Read Output of LPCProg
                while (!FlashProcess.HasExited || !FlashProcess.StandardOutput.EndOfStream)
                {
                    // The countdown runs only until progress begins. After that, a long flash
                    // cannot time out here.
                    if (!progressStarted)
                    {
                        k--;
                        // With the default 100000 passes, the port is opened again when k reaches
                        // 50000.
                        if (k == this.FL_attemps / 2)
                        {
                            USBManager.UserPort.OpenComPort(USBManager.UserPort.SelectedPort);
                        }
                        if (k == 0)
                        {
                            // Ends with 2 and no message, unlike the other failure paths.
                            this.FlashProcess.Kill();
                            return 2; // Error
                        }
                    }
                    string line = "";
                    try
                    {
                        // ReadLine blocks until a line arrives. At end of stream it returns null,
                        // so the StartsWith below throws and the catch returns the current
                        // BackVal.
                        line = this.FlashProcess.StandardOutput.ReadLine();
                        
                        #region "Image size parser"
                        // Image size parsing
                        if (line.StartsWith("Image size : "))
                        {
                            // Keeps only the text after the prefix. A value that is not a number
                            // throws and ends flashing through the catch.
                            img_size = Int32.Parse(line.Replace("Image size : ", ""));
                            if (!IsConsole)
                            {
                                // Sets the GUI bar to range from 0 to img_size with a step of 45,
                                // matching the factor used in the progress parser.
                                AccessForm("UpdateProgressBarValues", 0, img_size, 45);
                            }
                        }
                        #endregion

                        #region "Lost connection parser"
                        // Connection to LPCProg lost?
                        if (line.Contains("Error") || line.Equals("E"))
                        {
                            // A line that is exactly "E" is reported as a lost connection. Reading
                            // still continues until the process exits.
                            if (line.Equals("E"))
                            {
                                if (IsConsole)//Console
                                {
                                    Console.Write(Messages.NewLine);
                                    Console.Write(Messages.ConnectionLost + Messages.FlashFailed);
                                }
                                else//Interface
                                {
                                    Messages.ErrorDialog(Messages.ConnectionLost + Messages.FlashFailed);
                                    AccessForm("UpdateStatusBox", Messages.ConnectionLost + Messages.FlashFailed);
                                    AccessForm("UpdateProgressBarEnd", Messages.FlashFailed, Color.Red);
                                }
                            }
                            else if (line.StartsWith("Can't open COM-Port") && line.EndsWith("Error: 2"))
                            {

                                if (IsConsole)//Console
                                {
                                    Console.Write(Messages.NewLine);
                                    Console.Write(Messages.NoConnection + Messages.FlashFailed);
                                }
                                else//Interface
                                {
                                    Messages.ErrorDialog(Messages.NoConnection + Messages.FlashFailed);
                                    AccessForm("UpdateStatusBox", Messages.NoConnection + Messages.FlashFailed);
                                    AccessForm("UpdateProgressBarEnd", Messages.FlashFailed, Color.Red);
                                }
                            }
                            else if (line.StartsWith("Can't open COM-Port") && line.EndsWith("Error: 5"))
                            {
                                // The break leaves only the read loop. The do-while condition then
                                // restarts the same process.
                                ComConnectionLost = true;
                                break;
                            }
                            else
                            {
                                // Every other line that contains "Error" anywhere lands here.
                                // After reporting it, the loop keeps reading and BackVal stays 1
                                // unless a later "Download" line arrives.
                                if (IsConsole)//Console
                                {
                                    Console.Write(Messages.NewLine);
                                    Console.Write(Messages.ConnectionLost + Messages.FlashFailed);
                                }
                                else//Interface
                                {
                                    Messages.ErrorDialog(Messages.ConnectionLost + Messages.FlashFailed);
                                    AccessForm("UpdateStatusBox", Messages.ConnectionLost + Messages.FlashFailed);
                                    AccessForm("UpdateProgressBarEnd", Messages.FlashFailed, Color.Red);
                                }
                            }

                        }//End

                        #endregion

                        #region "Flash is successfully finished"
                        // Flash is successfully finished!
                        if (line.StartsWith("Download"))
                        {
                            //Everything's, oK
                            BackVal = 0;
                            MyProgPercent = 1;
                            if (IsConsole)//Console
                            {
                                // The carriage returns and spaces overwrite the percentage line
                                // that the progress parser kept rewriting in place.
                                Console.Write("\r                  \r");
                                Console.Write("{0:0} %\n", MyProgPercent * 100);
                                Console.Write(Messages.FlashSuccess);
                            }
                            else//Interface
                            {
                                AccessForm("UpdateStatusBox", Messages.FlashSuccess);
                                AccessForm("UpdateProgressBarEnd", Messages.FlashSuccess, Color.Black);
                            }
                        }//End
                        #endregion

                        #region "Progress parser"
                        // Progress parsing
                        if (line.StartsWith("Line"))
                        {
                            progressStarted = true;
                            // The postfix increment makes the first "Line" count as 0. With
                            // img_size 4500, the 101st line gives 100 * 45 / 4500 = 1.0, that is
                            // 100 %. If there was no "Image size" line, img_size is 0 and the
                            // division is by zero.
                            MyProgPercent = ((curr_pos++) * 45) / (float)img_size;
                            if (IsConsole)//Console
                            {
                                // Later lines can push the value past 1.0, so the console shows
                                // 100 at most.
                                if ((MyProgPercent * 100) > 100)
                                {
                                    Console.Write("\r{0:0} %", 100);
                                }
                                else
                                {
                                    Console.Write("\r{0:0} %", MyProgPercent * 100);
                                }
                            }
                            else//Interface
                            {
                                // Each "Line" output holds up the GUI path for 5 ms before the bar
                                // advances.
                                Thread.Sleep(5);
                                // Advances the bar by the step configured through
                                // UpdateProgressBarValues. The percentage computed above is not
                                // passed to the GUI.
                                AccessForm("UpdateProgressBarSteps", "", Color.Black);
                            }
                        }//End
                        #endregion
                    }

                    catch
                    {
                        // Any exception while reading or parsing ends flashing with whatever
                        // result was reached so far: 0 if "Download" was already seen, else 1.
                        // A programmer still writing lines is stopped, so it frees the port.
                        if (line != null && !this.FlashProcess.HasExited)
                        {
                            this.FlashProcess.Kill();
                        }
                        return BackVal;
                    }
                }//while (!FlashProcess.HasExited)
            } while (ComConnectionLost && attempts < 100);
            // Reached without a COM-port error when the run ended normally, or after all 100
            // attempts ended on "Error: 5". Only the latter case is reported here.
            if (ComConnectionLost)
            {
                if (IsConsole)//Console
                {
                    Console.Write(Messages.NewLine);
                    Console.Write(Messages.NoConnection + Messages.FlashFailed);
                }
                else//Interface
                {
                    Messages.ErrorDialog(Messages.NoConnection + Messages.FlashFailed);
                    AccessForm("UpdateStatusBox", Messages.NoConnection + Messages.FlashFailed);
                    AccessForm("UpdateProgressBarEnd", Messages.FlashFailed, Color.Red);
                }
            }
            // Returns 0 if a "Download" line was read, otherwise 1.
            return BackVal;
        }//public int Flash(Boolean IsConsole)
        #endregion
    }//public class ISPWrapper
}//namespace KonfigWerkzeug
