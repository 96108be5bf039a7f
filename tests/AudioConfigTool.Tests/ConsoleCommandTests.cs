using System;
using System.IO;
using AudioKonfigTool;
using KonfigWerkzeug;
using Xunit;

namespace AudioConfigTool.Tests
{
    /// <summary>
    /// The typed commands against the stand-in PA, through Program.Main. ":com3" is the manual
    /// port, which the stand-in links as com3 (and COM3) in the working folder.
    /// </summary>
    [Collection("Program")]
    public class ConsoleCommandTests
    {
        /// <summary>Runs Program.Main; gives what it printed and what it wrote to return.txt.</summary>
        internal static int Run(out string output, out string returned, params string[] args)
        {
            string returnFile = AppDomain.CurrentDomain.BaseDirectory + "return.txt";
            File.Delete(returnFile);
            var writer = new StringWriter();
            TextWriter old = Console.Out;
            Console.SetOut(writer);
            try
            {
                return Program.Main(args);
            }
            finally
            {
                // the program leaves its port open for the process's end; the next test needs it
                Functions.Usb?.CloseActivePort();
                Console.SetOut(old);
                output = writer.ToString();
                returned = File.Exists(returnFile) ? File.ReadAllText(returnFile) : "";
            }
        }

        [Theory]
        [InlineData("-infofw")]
        [InlineData("-infofw:com3")]
        public void InfofwPrintsTheFirmwareVersion(string command)
        {
            using (new PaStandIn("--fw 1.10", "COM3,com3"))
            {
                Assert.Equal(0, Run(out string output, out string returned, command));
                Assert.Contains("Firmware version on the programming adapter: 1.10", output);
                Assert.Contains("FW = OK. FW Vers.: 1.10", returned);
            }
        }

        [Theory]
        [InlineData("-testmode", "", 0, "FLASH OK", "EEPROM OK", "UBATT = 4.1 V")]
        [InlineData("-testmode:com3", "--fault flash --fault eeprom --battery 3.3", 3, "FLASH ERROR", "EEPROM ERROR", "UBATT = 3.3 V")]
        [InlineData("-testmode", "--fault eeprom --battery 0", 6, "FLASH OK", "EEPROM ERROR", "UBATT ERROR")]
        public void TestmodeDecodesFlashEepromAndBattery(string command, string options, int code, string flash, string eeprom, string battery)
        {
            using (new PaStandIn(options, "COM3,com3"))
            {
                Assert.Equal(code, Run(out string output, out string returned, command));
                Assert.Contains("SELFTEST = " + flash, returned);
                Assert.Contains("SELFTEST = " + eeprom, returned);
                Assert.Contains("SELFTEST = " + battery, returned);
            }
        }

        /// <summary>Download a mem file of three 4096-byte frames and a short one, read its name
        /// back and program the voice recorder from it, once with the found and once with the
        /// manual port, there with the start frame lost once and sent again.</summary>
        [Theory]
        [InlineData("", ":com3", "")]
        [InlineData(":com3", "", "--fault frame")]
        public void MemFileIsDownloadedReadBackAndProgrammed(string port, string otherPort, string options)
        {
            string mem = Path.Combine(Path.GetTempPath(), "voice1.mem");
            string stored = Path.GetTempFileName();
            var data = new byte[3 * 4096 + 100];
            new Random(7).NextBytes(data);
            File.WriteAllBytes(mem, data);
            using (new PaStandIn("--mem \"" + stored + "\" " + options, "COM3,com3"))
            {
                Assert.Equal(0, Run(out string output, out string returned, "-memfile:" + mem + port));
                Assert.Contains("MEMFILE = OK. File name: voice1.mem", returned);
                Assert.Equal(data, File.ReadAllBytes(stored));

                Assert.Equal(0, Run(out output, out returned, "-infomem" + otherPort));
                Assert.Contains("Mem file name on the programming adapter: voice1.mem", output);
                Assert.Contains("INFOMEM = OK. Mem file: voice1.mem", returned);

                Assert.Equal(0, Run(out output, out returned, "-voicecorder" + port));
                Assert.Contains("Voice corder programming spi frequency: 3.0 MHz", output);
                Assert.Contains("VOICECORDER = OK.", returned);
            }
        }

        [Theory]
        [InlineData("", "VOICECORDER = ERROR. Programming error")]
        [InlineData("--no-recorder", "VOICECORDER = ERROR. Connection problem (VC)")]
        public void VoicecorderReportsWhyProgrammingFailed(string options, string expected)
        {
            using (new PaStandIn(options))
            {
                Assert.Equal(1, Run(out string output, out string returned, "-voicecorder"));
                Assert.Contains(expected, returned);
            }
        }

        [Theory]
        [InlineData("-infofw", "FW = ERROR. N.A.")]
        [InlineData("-infomem", "INFOMEM = ERROR. Connection error")]
        [InlineData("-testmode", "SELFTEST = Connection problem")]
        [InlineData("-memfile:voice.mem", "MEMFILE = ERROR. Connection problem")]
        [InlineData("-voicecorder", "VOICECORDER = ERROR. Connection problem (PA)")]
        [InlineData("-firmware:fw.hex", "FLASH = ERROR. Connection problem")]
        public void WithoutAdapterEachCommandCannotConnect(string command, string expected)
        {
            Assert.Equal(1, Run(out string output, out string returned, command));
            Assert.Contains(expected, returned);
        }

        [Theory]
        [InlineData("-memfile:voice.txt", "Valid files for this process: .mem", "MEMFILE = mem file not valid")]
        [InlineData("-firmware:fw.txt", "Valid files for this process: .hex/.bin", "FLASH = Hex file not valid")]
        [InlineData("-firmware:missing.hex:com3", "missing.hex", "FLASH = ERROR. Hex file not found")]
        [InlineData("-memfile:combined.txt", "Valid files for this process: .mem", "MEMFILE = mem file not valid")]
        [InlineData("-firmware:common.txt", "Valid files for this process: .hex/.bin", "FLASH = Hex file not valid")]
        public void WrongOrMissingFileIsReported(string command, string message, string expected)
        {
            Assert.Equal(1, Run(out string output, out string returned, command));
            Assert.Contains(message, output);
            Assert.Contains(expected, returned);
        }
    }
}
