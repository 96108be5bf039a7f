using System;
using System.IO;
using System.Reflection;
using KonfigWerkzeug;
using Xunit;

namespace AudioConfigTool.Tests
{
    /// <summary>
    /// The adapter protocol's rules as USBManager and SerialPortManager keep them, against the
    /// stand-in PA.
    /// </summary>
    [Collection("Program")]
    public class ProtocolTests
    {
        [Theory]
        [InlineData(new byte[] { 0x10, 0x20 }, 0, 2, 0xD0)]
        [InlineData(new byte[] { 0x25, 0xFF, 0x01, 0x05 }, 1, 3, 0xFB)]
        [InlineData(new byte[] { 0x80, 0x80 }, 0, 2, 0x00)]
        public void ChecksumIsTheTwosComplementOfTheCoveredBytes(byte[] buffer, int offset, int length, int expected)
        {
            // The result is the negated byte sum of the covered range: in the second case
            // 0xFF+0x01+0x05 = 0x105, whose low byte 0x05 negates to 0xFB, and in the third case
            // 0x80+0x80 wraps to 0x00, so the checksum is 0x00.
            Assert.Equal((byte)expected, new USBManager().computeChecksum(buffer, offset, length));
        }

        /// <summary>The settings frame carries the SPI clock, mode and test duration; reading the
        /// settings back and programming both report the clock that was sent.</summary>
        [Fact]
        public void SettingsFrameSetsTheSpiClockReadBackAndUsedForProgramming()
        {
            var usb = new USBManager();
            using (var pa = new PaStandIn("--fw 2.3"))
            {
                usb.SetPortParameters(pa.Port);
                Assert.True(usb.sendSettings("2", 0x0F, 5));

                byte[] settings = usb.getSettings(pa.Port);
                Assert.Equal(DFU_ReplyCodes.DFU_Settings, settings.Length);
                // Bytes 2 to 5 hold the clock most significant byte first, so "2" in sendSettings
                // comes back as 2000000.
                Assert.Equal(2000000, (settings[2] << 24) | (settings[3] << 16) | (settings[4] << 8) | settings[5]);
                Assert.Equal(0x23, settings[6]);

                var writer = new StringWriter();
                TextWriter old = Console.Out;
                // Programming reports its clock on the console, so the output is captured for the
                // check below.
                Console.SetOut(writer);
                try
                {
                    // no mem file is stored, so programming ends with 0x41
                    Assert.Equal(0x41, usb.programVoiceCorder(true));
                }
                finally
                {
                    // Restored in finally so that a failed assertion leaves the console output of
                    // later tests intact.
                    Console.SetOut(old);
                }
                // The 2000000 read back above is printed as "2.0" between the two message parts.
                Assert.Contains(Messages.Programmingfrequency1 + "2.0" + Messages.Programmingfrequency2, writer.ToString());
            }
        }

        [Fact]
        public void ResetFailsWhenThePortCannotBeOpened()
        {
            var usb = new USBManager();
            // resetDevice must return false when this path cannot be opened.
            usb.SetPortParameters("/dev/ttyUSB99");
            Assert.False(usb.resetDevice());
        }

        /// <summary>A frame framed by writeBytes2ComPort is answered by its own reply while its
        /// checksum holds, and by ERR once one covered byte changes.</summary>
        [Theory]
        [InlineData(new byte[] { 38, 0, 0x00, 0x2D, 0xC6, 0xC0, 0xF0, 5 }, 1, 2, DFU_ReplyCodes.DONE)]
        [InlineData(new byte[] { 37, 80, 0, 0, 0, 0, 0, 0, 3, 0x55, 0xAA, 0x01 }, 4, 5, DFU_ReplyCodes.SendDataReply)]
        public void FrameWithWrongChecksumIsAnsweredErr(byte[] payload, int checksumAt, int coveredFrom, byte reply)
        {
            var usb = new USBManager();
            // Both the static link and its write method are non-public, so they are reached by
            // reflection.
            var link = (SerialPortManager)typeof(USBManager).GetField("UserPort", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            MethodInfo write = typeof(SerialPortManager).GetMethod("writeBytes2ComPort", BindingFlags.NonPublic | BindingFlags.Instance);
            var answer = new byte[1];
            using (var pa = new PaStandIn())
            {
                usb.SetPortParameters(pa.Port);
                try
                {
                    // The checksum goes at checksumAt and covers everything from coveredFrom to
                    // the end of the payload, so a valid frame is answered with the expected
                    // reply.
                    payload[checksumAt] = usb.computeChecksum(payload, coveredFrom, payload.Length - coveredFrom);
                    Assert.True((bool)write.Invoke(link, new object[] { payload, payload.Length }));
                    Assert.True(link.receiveSyncSeq(ref answer, 1, 1000));
                    Assert.Equal(reply, answer[0]);

                    // The last byte lies inside the covered range, so changing it breaks the
                    // checksum and the frame must be answered with ERR.
                    payload[payload.Length - 1]++;
                    Assert.True((bool)write.Invoke(link, new object[] { payload, payload.Length }));
                    Assert.True(link.receiveSyncSeq(ref answer, 1, 1000));
                    Assert.Equal(DFU_ReplyCodes.ERR, answer[0]);
                }
                finally
                {
                    // Runs in finally so that the active port is closed even when an assertion
                    // fails.
                    usb.CloseActivePort();
                }
            }
        }
    }
}
