using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;

namespace AudioConfigTool.Tests
{
    /// <summary>
    /// Starts the stand-in PA (stubs/pa/pa.py) for a test and stops it on Dispose. Port is its
    /// current /dev/ttyUSB link. The test host needs stubs/build/libptyserial.so in LD_PRELOAD to
    /// open it.
    /// </summary>
    public sealed class PaStandIn : IDisposable
    {
        /// <summary>Number of the first /dev/ttyUSB link; lower numbers belong to other stand-ins.</summary>
        public const int BaseNumber = 40;

        public static readonly string RepoRoot = FindRepoRoot();

        readonly Process process;
        readonly BlockingCollection<string> lines = new BlockingCollection<string>();
        int number;

        /// <param name="options">pa.py options, e.g. "--fw 1.10 --battery 0 --fault flash".</param>
        /// <param name="names">extra link names in the working folder, e.g. "COM3,com3".</param>
        public PaStandIn(string options = "", string names = "", int baseNumber = BaseNumber)
        {
            number = baseNumber;
            var start = new ProcessStartInfo("python3", "\"" + Path.Combine(RepoRoot, "stubs", "pa", "pa.py") + "\" --base "
                + baseNumber + " --names \"" + names + "\" --folder \"" + Environment.CurrentDirectory + "\" " + options)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            process = Process.Start(start);
            process.OutputDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); };
            process.BeginOutputReadLine();
            Expect("PA on " + Port);
        }

        public string Port { get { return "/dev/ttyUSB" + number; } }

        /// <summary>Switches standalone-programming mode on or off (SIGUSR1).</summary>
        public void ToggleStandalone()
        {
            Signal("USR1");
            Expect("standalone mode");
        }

        /// <summary>Drops the port; Plug brings it back as the next /dev/ttyUSB number (SIGUSR2).</summary>
        public void Unplug()
        {
            Signal("USR2");
            Expect("PA unplugged");
            number++;
        }

        public void Plug()
        {
            Signal("USR2");
            Expect("PA on " + Port);
        }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                Signal("TERM");
                process.WaitForExit(5000);
            }
            process.Dispose();
        }

        void Signal(string name)
        {
            Process.Start("kill", "-" + name + " " + process.Id).WaitForExit();
        }

        void Expect(string prefix)
        {
            string line;
            do
            {
                if (!lines.TryTake(out line, 10000))
                    throw new TimeoutException("stand-in PA did not report '" + prefix + "'");
            } while (!line.StartsWith(prefix));
        }

        static string FindRepoRoot()
        {
            string dir = Path.GetDirectoryName(typeof(PaStandIn).Assembly.Location);
            while (!File.Exists(Path.Combine(dir, "stubs", "pa", "pa.py")))
                dir = Path.GetDirectoryName(dir);
            return dir;
        }
    }
}
