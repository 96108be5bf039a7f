/*
 * Tests MEMFile.CreateMemFile and RWFile's project files against real files in a per-instance temp
 * folder. The constructor adds a handler to MEMFile's non-public static AccessForm event to
 * collect status text. It also creates a main window through its non-public constructor, and
 * Create checks that window's TXB_Status as well. Dispose removes the handler, restores GUI.F_GUI
 * and deletes the folder. The layout tests read tables at fixed offsets from byte 16, after a
 * 12-byte row for the single prompt.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using KonfigWerkzeug;
using Xunit;

namespace AudioConfigTool.Tests
{
    /// <summary>
    /// Sharing the Program collection keeps xUnit from running these tests in parallel with the
    /// other classes in it, which touch the same static state.
    /// </summary>
    [Collection("Program")]
    public class MemFileTests : IDisposable
    {
        /// <summary>
        /// A fresh folder per test instance; Dispose deletes it with its contents.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "MemFileTests" + Guid.NewGuid().ToString("N"));
        readonly EventInfo accessForm = typeof(MEMFile).GetEvent("AccessForm", BindingFlags.NonPublic | BindingFlags.Static);
        readonly Delegate handler;
        readonly FieldInfo mainForm = typeof(MEMFile).Assembly.GetType("KonfigWerkzeug.GUI").GetField("F_GUI");
        readonly object oldMainForm;
        readonly Form gui;
        string status = "";

        public MemFileTests()
        {
            Directory.CreateDirectory(dir);
            // The same delegate instance is added here and removed in Dispose, since removal only
            // takes an equal delegate.
            handler = Delegate.CreateDelegate(accessForm.EventHandlerType, this, nameof(OnAccessForm));
            accessForm.GetAddMethod(true).Invoke(null, new object[] { handler });
            // The window created next may replace F_GUI, so its old value is kept for Dispose.
            oldMainForm = mainForm.GetValue(null);
            gui = (Form)Activator.CreateInstance(mainForm.DeclaringType, true);
        }

        public void Dispose()
        {
            accessForm.GetRemoveMethod(true).Invoke(null, new object[] { handler });
            gui.Dispose();
            mainForm.SetValue(null, oldMainForm);
            Directory.Delete(dir, true);
        }

        void OnAccessForm(object[] args)
        {
            // The event's second argument carries the status text; every raise appends it.
            status += args[1];
        }

        // A 16-bit mono WAV whose data chunk holds the given bytes.
        byte[] Wav(string name, int count, int seed)
        {
            // Bytes follow i*7+seed modulo 256, so each seed gives a pattern the tests can search
            // for in the image.
            byte[] data = Enumerable.Range(0, count).Select(i => (byte)(i * 7 + seed)).ToArray();
            using (var w = new BinaryWriter(File.Create(Path.Combine(dir, name))))
            {
                // RIFF size 36 + count: 4 for 'WAVE', 24 for the fmt chunk and 8 for the data
                // header.
                w.Write("RIFF".ToCharArray()); w.Write(36 + count); w.Write("WAVEfmt ".ToCharArray());
                // fmt chunk: 16 bytes, PCM, one channel, 8000 Hz, 16000 bytes per second (8000 ×
                // 2), 2-byte blocks, 16 bits.
                w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16);
                w.Write("data".ToCharArray()); w.Write(count); w.Write(data);
            }
            return data;
        }

        static bool Holds(byte[] image, byte[] part, int at)
        {
            // An offset too near the end yields a shorter sequence, which never equals part.
            return image.Skip(at).Take(part.Length).SequenceEqual(part);
        }

        static int Index(byte[] image, byte[] part)
        {
            for (int i = 0; i + part.Length <= image.Length; i++)
                if (Holds(image, part, i))
                    return i;
            return -1;
        }

        byte[] Create(string[,] wavs, string[] rm, string[] vm)
        {
            string mem = Path.Combine(dir, "Test.mem");
            MEMFile.CreateMemFile(wavs, 8000, 1, "X", mem, rm, vm);
            // Status must have started with Messages.Creating, and the window must end with the
            // success line for mem.
            Assert.StartsWith(Messages.Creating, status);
            Assert.EndsWith(Messages.CreatingMemSuccess(mem), ((TextBox)gui.GetType().GetField("TXB_Status").GetValue(gui)).Text);
            return File.ReadAllBytes(mem);
        }

        [Fact]
        public void ProjectFileReadsBackWhatWasWrittenAndDropsMissingWavFiles()
        {
            Wav("a.wav", 10, 0);
            string prf = Path.Combine(dir, "p.prf"), dialogs = "";
            RWFile.WriteProjectFile(prf, "8000", "1", "WAV1=" + dir + "/a.wav" + Messages.NewLine + "WAV2=" + dir + "/gone.wav",
                "RM1=3,2.nul" + Messages.NewLine + "RM2=Messages.msg", "VM1=1,0x01,0x00");

            // The missing file is reported in an error dialog, closed here once it shows.
            var timer = new Timer { Interval = 200 };
            // GetProjectValues blocks in the dialog's modal loop, which still pumps this Windows
            // Forms timer. Each tick closes every modal form and records its title.
            timer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray()) { dialogs += f.Text; f.Close(); } };
            timer.Start();
            RWFile.ProjectValues pv = RWFile.GetProjectValues(prf);
            timer.Dispose();

            // Exactly one dialog, titled Error, for gone.wav.
            Assert.Equal("Error", dialogs);
            Assert.Equal(new[] { 8000, 1 }, new[] { pv.SampleRate, pv.CompType });
            // Only a.wav remains, and its folder comes back with a backslash although it was
            // written with '/'.
            Assert.Equal(new string[,] { { dir + "\\", "a.wav" } }, pv.WavFileList);
            Assert.Equal(new[] { "3,2.nul", "Messages.msg" }, pv.ReservedMemoryList);
            Assert.Equal(new[] { "1,0x01,0x00" }, pv.VoiceMacroList);
        }

        [Fact]
        public void CreateMemFileWithDefaultListsHoldsThePromptsData()
        {
            byte[] first = Wav("first.wav", 3000, 1), second = Wav("second.wav", 5000, 2);
            // The file beside the program (RWFile reads it from there; the test host's base folder differs).
            string[] lines = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(typeof(MEMFile).Assembly.Location), "Config_Files", "RM_VM_Default_Configuration"));
            // The text after the first '=' of each RM or VM line in the default file.
            string[] rm = lines.Where(l => l.StartsWith("RM")).Select(l => l.Split('=')[1]).ToArray();
            string[] vm = lines.Where(l => l.StartsWith("VM")).Select(l => l.Split('=')[1]).ToArray();
            Assert.NotEmpty(rm);

            byte[] image = Create(new string[,] { { dir + "/", "first.wav" }, { dir + "/", "second.wav" } }, rm, vm);

            Assert.True(image.Length <= MEMFile.MaxMemFileSize);
            // Each prompt's samples appear in the image, and not at its very start.
            Assert.True(Index(image, first) > 0);
            Assert.True(Index(image, second) > 0);
        }

        [Fact]
        public void ReservedMemoryEntriesGetTheirKindSizeAndData()
        {
            Wav("prompt.wav", 100, 3);
            byte[] voice = Wav("reserved.wav", 600, 4);
            byte[] dat = Enumerable.Range(0, 5000).Select(i => (byte)(i % 251)).ToArray();
            File.WriteAllBytes(Path.Combine(dir, "table.dat"), dat);

            byte[] image = Create(new string[,] { { dir + "\\", "prompt.wav" } },
                new[] { "3,2.nul", Path.Combine(dir, "table.dat"), "Messages.msg", Path.Combine(dir, "reserved.wav") }, new string[0]);

            // Stand-in table after the prompt: type, number, address, size per entry.
            Func<int, int, uint> field = (entry, offset) => BitConverter.ToUInt32(image, 16 + 12 * (1 + entry) + offset);
            // The first byte of each 12-byte row, one row per reserved entry in order: 0, 4, 64
            // and 32.
            Assert.Equal(new byte[] { 0, 4, 64, 32 }, Enumerable.Range(0, 4).Select(e => image[16 + 12 * (1 + e)]));
            // '3,2.nul' becomes address 3 × 4096 = 12288 and size 2 × 4096 = 8192.
            Assert.Equal(new uint[] { 3 * 4096, 2 * 4096 }, new[] { field(0, 4), field(0, 8) });
            // table.dat's 5000 bytes take two 4096-byte sectors (8192), Messages.msg takes 4096,
            // and the WAV entry keeps its data size of 600.
            Assert.Equal(new uint[] { 8192, 4096, 600 }, new[] { field(1, 8), field(2, 8), field(3, 8) });
            // Each file's bytes sit at the address its row gives.
            Assert.True(Holds(image, dat, (int)field(1, 4)));
            Assert.True(Holds(image, voice, (int)field(3, 4)));
        }

        [Fact]
        public void VoiceMacroLinesGiveNumberCommandIndexCommandAndData()
        {
            Wav("prompt.wav", 100, 3);

            byte[] image = Create(new string[,] { { dir + "/", "prompt.wav" } }, new string[0],
                new[] { "1,0x0A,0x1f", "1,0x02", "12,0xB3,0x04" });

            // Stand-in macro table after the prompt: number, command index, command, data.
            Assert.Equal(new byte[] { 1, 0, 0, 0, 0x0A, 0x1F, 1, 0, 1, 0, 0x02, 0x00, 12, 0, 0, 0, 0xB3, 0x04 },
                Enumerable.Range(0, 3).SelectMany(m => image.Skip(16 + 12 + 8 * m).Take(6)));
        }

        [Theory]
        [InlineData("2,1,0", 2)]    // no "0x" command token
        [InlineData("3", 3)]        // no comma: only the macro number
        public void VoiceMacroLineWithoutCommaOrCommandTokenGetsCommandAndDataZero(string line, byte number)
        {
            Wav("prompt.wav", 100, 3);

            byte[] image = Create(new string[,] { { dir + "/", "prompt.wav" } }, new string[0], new[] { line, "4,0x05,0x06" });

            // The first line's command and data bytes are 0, and the next line, with the new
            // number 4, gets index 0.
            Assert.Equal(new byte[] { number, 0, 0, 0, 0, 0, 4, 0, 0, 0, 0x05, 0x06 },
                Enumerable.Range(0, 2).SelectMany(m => image.Skip(16 + 12 + 8 * m).Take(6)));
        }
    }
}
