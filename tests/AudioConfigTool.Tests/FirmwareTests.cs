/*
 * Tests flashing the PA firmware. HexFile writes Intel HEX images, and RunProgram starts the built
 * program under mono the way a user would; both need a running PaStandIn. The remaining tests
 * drive ISPWrapper and FlashFirmware directly. For ISPWrapper, small sh scripts run in the
 * programmer's place: Script writes them from the lpc21isp-style lines that Transfer builds, and
 * Console output is captured. FlashFirmware's private output and exit handlers are called through
 * reflection, so its status and percentage events can be checked without a programmer process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using COM.ALVEDEX.FLASHMANAGER;
using COM.ALVEDEX.FLASHMANAGER.CustomEventArgs;
using KonfigWerkzeug;
using Xunit;

namespace AudioConfigTool.Tests
{
    /// <summary>
    /// Flashing the PA's firmware through lpcprog (lpc21isp) into the stand-in's LPC bootloader,
    /// and the parsing of lpc21isp's output in ISPWrapper and FlashFirmware.
    /// </summary>
    [Collection("Program")]
    public class FirmwareTests
    {
        /// <summary>Writes data as an Intel HEX file of 16-byte records.</summary>
        internal static string HexFile(byte[] data)
        {
            // Every call writes the same temp file, so a later call overwrites the image of an
            // earlier one.
            string path = Path.Combine(Path.GetTempPath(), "fw.hex");
            var lines = new List<string>();
            for (int at = 0; at < data.Length; at += 16)
            {
                // Record header: the byte count (16, or the remainder for the last record), the
                // offset's low 16 bits big-endian, and type 0 for data. For 5000 bytes, the last
                // record starts at 4992 = 0x1380 and holds 8 bytes.
                byte[] record = new byte[] { (byte)Math.Min(16, data.Length - at), (byte)(at >> 8), (byte)at, 0 }
                    .Concat(data.Skip(at).Take(16)).ToArray();
                // The checksum is the two's complement of the byte sum, so header, data and
                // checksum add up to 0 modulo 256. BitConverter's dashes are removed to leave
                // plain hex pairs.
                lines.Add(":" + BitConverter.ToString(record).Replace("-", "") + ((byte)-record.Sum(b => b)).ToString("X2"));
            }
            // End-of-file record that closes the HEX file.
            lines.Add(":00000001FF");
            File.WriteAllLines(path, lines);
            return path;
        }

        /// <summary>Runs the program as a user does, from its folder (the test host's
        /// BaseDirectory lacks the trailing '/' that includes\\lpcprog.exe is joined to).</summary>
        static int RunProgram(out string output, out string returned, string args)
        {
            // The folder of the assembly that holds Functions, where AudioConfigTool.exe is
            // expected to sit.
            string folder = Path.GetDirectoryName(typeof(Functions).Assembly.Location);
            // Removes any return.txt from an earlier run, so the one read below was written by
            // this run; if the program writes none, ReadAllText throws.
            File.Delete(Path.Combine(folder, "return.txt"));
            // The working folder is the test's current folder, the same folder PaStandIn is told
            // to put its extra link names such as COM3 in.
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "AudioConfigTool.exe") + "\" " + args)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = Environment.CurrentDirectory,
            };
            using (Process program = Process.Start(start))
            {
                // Reading stdout to its end before WaitForExit keeps the program from blocking on
                // a full output pipe while the test waits for it.
                output = program.StandardOutput.ReadToEnd();
                program.WaitForExit();
                returned = File.ReadAllText(Path.Combine(folder, "return.txt"));
                return program.ExitCode;
            }
        }

        /// <summary>
        /// Runs once without a port and once with ':com3' appended to the firmware argument, a name
        /// PaStandIn links to its port.
        /// </summary>
        [Theory]
        [InlineData("")]
        [InlineData(":com3")]
        public void FirmwareCommandFlashesTheImageAndReadsTheVersionBack(string port)
        {
            // 5000 seeded random bytes give the same 313-record image on every run.
            var data = new byte[5000];
            new Random(3).NextBytes(data);
            string hex = HexFile(data);
            string image = Path.GetTempFileName();
            using (new PaStandIn("--fw 1.4 --image \"" + image + "\"", "COM3,com3"))
            {
                Assert.Equal(0, RunProgram(out string output, out string returned, "-firmware:" + hex + port));
                Assert.Contains("100 %", output);
                Assert.Contains(Messages.FlashSuccess, output);
                Assert.Contains(Messages.FWUpdateSuccess, output);
                Assert.Contains("FLASH = OK. FW: 1.4", returned);
            }
            // lpc21isp writes the vector table's checksum into the word at 0x14
            byte[] flashed = File.ReadAllBytes(image);
            // Copies the four bytes at 0x14 from the flashed image into the expected data, so only
            // the remaining bytes are compared.
            Array.Copy(flashed, 0x14, data, 0x14, 4);
            // Only the first 5000 bytes are compared; the image file can hold more.
            Assert.Equal(data, flashed.Take(data.Length).ToArray());
        }

        [Theory]
        [InlineData(false, "port", "The file you've provided doesn't exists!")]
        [InlineData(true, "/dev/ttyUSB99", "The specified COM Port doesn't exist!")]
        [InlineData(true, "held", "Port already open! Please disconnect all open connections of the specified COM-Port.")]
        public void FlashFirmwareRejectsMissingFileMissingPortAndHeldPort(bool fileExists, string port, string message)
        {
            string hex = fileExists ? HexFile(new byte[64]) : "/nonexistent/fw.hex";
            // other is opened only in the held case, so the port is busy when FlashFirmware tries
            // it.
            using (var pa = new PaStandIn())
            using (var other = new SerialPort(pa.Port, 1152000))
            {
                if (port == "held")
                    other.Open();
                // Only the missing-port case passes /dev/ttyUSB99, so the missing-file case fails
                // on the file alone.
                var firmware = new FlashFirmware(hex, port == "/dev/ttyUSB99" ? port : pa.Port, 38400, 10000, 1152000);
                // Any exception type is accepted; the message alone tells the three cases apart.
                Exception e = Assert.ThrowsAny<Exception>(() => firmware.StartFlashProgress());
                Assert.Equal(message, e.Message);
            }
        }

        static string Script(params string[] lines)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, string.Join("\n", lines) + "\n");
            return path;
        }

        /// <summary>
        /// lpc21isp-style transfer output: the image size line, then 'Line = 1' up to 'Line =
        /// lines'.
        /// </summary>
        static string[] Transfer(int size, int lines)
        {
            return new[] { "Image size : " + size }.Concat(Enumerable.Range(1, lines).Select(n => "Line = " + n)).ToArray();
        }

        [Theory]
        [InlineData("Download Finished... taking 1 seconds", 0, "Firmware flash successful")]
        [InlineData("E", 1, "Connection lost while transferring data")]
        [InlineData("Can't open COM-Port COM9 ! - Error: 2", 1, "There is no connection to the device!")]
        [InlineData("Can't open COM-Port COM9 ! - Error: 5", 0, "Firmware flash successful")]
        public void IspWrapperParsesProgressAndResults(string last, int result, string message)
        {
            // lpcprog's output, from a script; after "Error: 5" (port busy) it is started again
            string state = Path.GetTempFileName();
            // GetTempFileName creates the file, so it is deleted here: the script's first run must
            // find it missing.
            File.Delete(state);
            // Every run echoes the transfer lines first. The first run then creates the state file
            // and ends with last; a second run finds the file and prints 'Download Finished...'.
            // So the 'Error: 5' case, which ISPWrapper starts again, succeeds on its second run.
            string script = Script(Transfer(450, 11).Select(l => "echo '" + l + "'")
                .Concat(new[] { "if [ -e " + state + " ]; then echo 'Download Finished...'; exit 0; fi", "touch " + state, "echo \"" + last + "\"" }).ToArray());
            var isp = new ISPWrapper();
            // sh, given the script path through SetArguments, takes the programmer's place.
            isp.Process.StartInfo.FileName = "sh";
            isp.SetArguments(script);
            var writer = new StringWriter();
            TextWriter old = Console.Out;
            // ISPWrapper reports progress and results on Console, so the output is captured here
            // and restored in finally even when the assert fails.
            Console.SetOut(writer);
            try
            {
                Assert.Equal(result, isp.Flash(true));
            }
            finally
            {
                Console.SetOut(old);
            }
            string output = writer.ToString();
            // Each progress value follows a carriage return, so it overwrites the previous one on
            // a terminal.
            Assert.Contains("\r50 %", output);
            Assert.Contains("\r100 %", output);
            Assert.Contains(message, output);
        }

        [Fact]
        public void IspWrapperDrainsTheProgrammersErrorStream()
        {
            // more than a pipe holds goes to the error stream before the result line
            string script = Script("head -c 300000 /dev/zero >&2", "echo 'Download Finished...'");
            // 300000 bytes on stderr is more than a pipe buffer holds, so sh blocks unless
            // ISPWrapper keeps reading the error stream while it waits for the result line.
            var isp = new ISPWrapper();
            isp.Process.StartInfo.FileName = "sh";
            isp.SetArguments(script);
            TextWriter old = Console.Out;
            Console.SetOut(new StringWriter());
            try
            {
                // Flash runs on a task so that a blocked programmer fails the test after 30
                // seconds instead of hanging it.
                Task<int> flash = Task.Run(() => isp.Flash(true));
                Assert.True(flash.Wait(30000), "the programmer blocked on its error stream");
                Assert.Equal(0, flash.Result);
            }
            finally
            {
                Console.SetOut(old);
            }
        }

        /// <summary>The cable is gone when the device is to be reset after a full transfer: a
        /// status-only subscriber hears of a connection error, and the work ends.</summary>
        [Fact]
        public void FailedResetAfterTheTransferIsAConnectionError()
        {
            // /dev/ttyUSB99 does not exist, so the device reset that follows a complete transfer
            // cannot open the port.
            var firmware = new FlashFirmware("fw.hex", "/dev/ttyUSB99", 38400, 10000, 1152000);
            var statuses = new List<string>();
            firmware.FlashStatusChanged += (s, sa) => statuses.Add(sa.Message());
            Func<string, FieldInfo> field = name => typeof(FlashFirmware).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
            // the programmer has run and ended, its last line at 100 %
            var programmer = (Process)field("_flashProcess").GetValue(firmware);
            // With events off, the process's own Exited handler stays silent; the test calls it
            // exactly once itself below.
            programmer.EnableRaisingEvents = false;
            // 'true' exits at once and prints nothing, giving the handler a process that has run
            // and ended.
            programmer.StartInfo.FileName = "true";
            programmer.Start();
            // Needs RedirectStandardOutput to have been set by the constructor, or
            // BeginOutputReadLine throws.
            programmer.BeginOutputReadLine();
            programmer.WaitForExit();
            // 100 % marks the transfer as complete, which leads the exit handler on to the reset
            // step.
            field("_percentage").SetValue(firmware, 100.0f);
            typeof(FlashFirmware).GetMethod("_flashProcess_Exited", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(firmware, new object[] { null, EventArgs.Empty });
            // WaitOne(0) does not wait, so the completion event must already be set when the
            // handler returns.
            Assert.True(((ManualResetEvent)field("_flashProcessCompleted").GetValue(firmware)).WaitOne(0));
            Assert.Equal(new[] { "(Step 3 of 4) RESETTING DEVICE", "CONNECTION ERROR", "FLASH PROGRESS FAILED" }, statuses);
        }

        [Theory]
        [InlineData("Line = 3", 100, "(Step 2 of 4) TRANSFERRING DATA TO DEVICE")]
        [InlineData("E", 0, "CABLE REMOVED WHILE FLASHING", "FLASH PROGRESS FAILED")]
        [InlineData("Can't open COM-Port COM9 ! - Error: 2", 0, "CABLE NOT CONNECTED", "FLASH PROGRESS FAILED")]
        [InlineData("Can't open COM-Port COM9 ! - Error: 5", 0, "CABLE REMOVED WHILE TRANSFERRING", "FLASH PROGRESS FAILED")]
        public void FlashFirmwareParsesProgressAndResults(string last, int percentage, params string[] messages)
        {
            // No programmer process is started; lines are fed straight to the output handler.
            var firmware = new FlashFirmware("fw.hex", "COM9", 38400, 10000, 1152000);
            var percentages = new List<int>();
            var statuses = new List<string>();
            firmware.PercentageChanged += (s, pa) => percentages.Add(pa.Percentage());
            firmware.FlashStatusChanged += (s, sa) => statuses.Add(sa.Message());
            MethodInfo output = typeof(FlashFirmware).GetMethod("_flashProcess_OutputDataReceived", BindingFlags.NonPublic | BindingFlags.Instance);
            // DataReceivedEventArgs has no public constructor; the first non-public one is used to
            // wrap each line.
            ConstructorInfo line = typeof(DataReceivedEventArgs).GetConstructors(BindingFlags.NonPublic | BindingFlags.Instance)[0];
            foreach (string text in Transfer(90, 2).Concat(new[] { last }))
                output.Invoke(firmware, new object[] { null, line.Invoke(new object[] { text }) });
            // With an image size of 90, the two transfer lines report 50 and then 100.
            Assert.Equal(new[] { 50, 100 }, percentages.Take(2));
            // A third line past the image still leaves the last value at 100, while each failure
            // line ends at 0.
            Assert.Equal(percentage, percentages.Last());
            // Only the tail is compared, because statuses from earlier steps come before the final
            // ones.
            Assert.Equal(messages, statuses.Skip(statuses.Count - messages.Length));
        }
    }
}
