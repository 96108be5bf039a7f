using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using KonfigWerkzeug;
using Xunit;

namespace AudioConfigTool.Tests
{
    /// <summary>
    /// The main window against the stand-in PA: its buttons' handlers start the adapter functions
    /// through Functions, and the results come back through the AccessForm events.
    /// </summary>
    [Collection("Program")]
    public class GuiTests
    {
        static void PumpUntil(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.ElapsedMilliseconds < 60000, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// The window reads the device info on a thread of its own that holds the monitoring; a
        /// function started before that thread lets it go again would share the port with it.
        /// </summary>
        static bool MonitoringResumed()
        {
            return !(bool)typeof(USBManager).GetField("Flag_thread_hold", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Functions.Usb);
        }

        static void Click(object form, string handler)
        {
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// Opens the main window with the stand-in PA and waits until it shows the device info.
        /// </summary>
        static void WithConnectedWindow(Action<GUI> test)
        {
            using (new PaStandIn("", "", 30))
            {
                GUI gui = new GUI();
                try
                {
                    // What GUI_Load does for the adapter; the project defaults are not needed here.
                    IntPtr handle = gui.Handle;
                    gui.functions = new Functions(false);
                    PumpUntil(() => gui.TSL_Left.Text == "connected" && gui.LBL_FirmwareValue.Text == "2.3" && MonitoringResumed());
                    test(gui);
                }
                finally
                {
                    Functions.Usb.ThreadTerminate();
                    Functions.Usb.ConnStatThread.Join();
                    Functions.Usb.CloseActivePort();
                    gui.Dispose();
                }
            }
        }

        [Fact]
        public void AccessFormFromAWorkerThreadRunsOnTheWindowsThread()
        {
            using (GUI gui = new GUI())
            {
                IntPtr handle = gui.Handle;
                Thread worker = new Thread(() => new Display().display_status("scan ..."));
                worker.Start();
                worker.Join();
                Assert.Equal("", gui.TSL_Right.Text);
                PumpUntil(() => gui.TSL_Right.Text == "scan ...");
                Assert.Equal(System.Drawing.Color.Blue, gui.TSL_Right.ForeColor);
            }
        }

        [Fact]
        public void DownloadMemFileShowsItInTheInfoPanel()
        {
            string memFile = Path.Combine(Path.GetTempPath(), "GuiDownload.mem");
            File.WriteAllBytes(memFile, new byte[3 * 4096 + 100]);
            WithConnectedWindow(gui =>
            {
                gui.TXB_MemPath.Text = memFile;
                Click(gui, "BTN_Download_Click");
                PumpUntil(() => gui.TXB_Status.Text.Contains(Messages.DownloadSuccess) && gui.LBL_MemFileValue.Text == "GuiDownload.mem");
                Assert.Equal("12 KB", gui.LBL_MemSizeValue.Text);
            });
        }

        [Fact]
        public void DeviceTestReportsFlashEepromAndBattery()
        {
            WithConnectedWindow(gui =>
            {
                Click(gui, "BTN_Test_Click");
                PumpUntil(() => gui.TXB_Status.Text.Contains(Messages.TestBatVolSuccess));
                Assert.Contains(Messages.TestFlashSuccess + Messages.TestEpromSuccess + Messages.TestBatVolSuccess + "4.1 V", gui.TXB_Status.Text);
            });
        }

        [Fact]
        public void ProgramVoiceRecorderAfterADownload()
        {
            string memFile = Path.Combine(Path.GetTempPath(), "GuiProgram.mem");
            File.WriteAllBytes(memFile, new byte[5000]);
            WithConnectedWindow(gui =>
            {
                Assert.Equal(0, gui.functions.DownloadMemFile(memFile, ""));
                Click(gui, "BTN_Program_Click");
                PumpUntil(() => gui.TXB_Status.Text.Contains(Messages.ProgrammingSuccess));
                Assert.Contains(Messages.Programmingfrequency1 + "3.0", gui.TXB_Status.Text);
            });
        }

        [Fact]
        public void FlashFirmwareAfterADownloadShowsAllFourSteps()
        {
            // the download leaves the progress bar's range at its frames, less than the flash's 100 %
            string memFile = Path.Combine(Path.GetTempPath(), "GuiFlash.mem");
            File.WriteAllBytes(memFile, new byte[5 * 4096]);
            WithConnectedWindow(gui =>
            {
                Assert.Equal(0, gui.functions.DownloadMemFile(memFile, ""));
                gui.TXB_HexPath.Text = FirmwareTests.HexFile(new byte[4096]);
                Click(gui, "BTN_Flash_Click");
                // then the window reads the device info again, which the next test must not run into
                PumpUntil(() =>
                {
                    int completed = gui.TXB_Status.Text.IndexOf("COMPLETED");
                    return completed >= 0 && gui.TXB_Status.Text.IndexOf(Messages.MSG_LOAD_DEVICE_INF.Trim(), completed) > 0
                        && MonitoringResumed() && gui.TSL_Left.Text == "connected";
                });
                Assert.Contains("(Step 3 of 4) RESETTING DEVICE", gui.TXB_Status.Text);
            });
        }

        [Fact]
        public void SettingsAreSentAndReadBack()
        {
            WithConnectedWindow(gui =>
            {
                Click(gui, "BTN_Settings_Click");
                ((ComboBox)typeof(DialogSettings).GetField("CMB_SpiFrequency", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gui.F_SETTINGS)).Text = "2";
                Click(gui.F_SETTINGS, "BTN_Send_Click");
                PumpUntil(() => gui.LBL_SpiClockValue.Text == "2000000 Hz");
                Assert.Contains(Messages.SettingsTransferSuccess, gui.TXB_Status.Text);
                Assert.False(gui.F_SETTINGS.Visible);
            });
        }
    }
}
