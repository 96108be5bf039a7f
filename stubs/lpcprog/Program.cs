// Stand-in for lpcprog.exe, the NXP LPC ISP programmer that the program ships in includes\.
// lpcprog is a build of lpc21isp, so this console program hands its arguments on to Debian's
// /usr/bin/lpc21isp and passes its output, line by line, and its exit code through.
using System;
using System.Diagnostics;

static class LpcProg
{
    static int Main(string[] args)
    {
        var start = new ProcessStartInfo("/usr/bin/lpc21isp")
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        foreach (string arg in args)
            start.Arguments += "\"" + arg + "\" ";
        Process isp = Process.Start(start);
        isp.ErrorDataReceived += (s, e) => { if (e.Data != null) Console.Error.WriteLine(e.Data); };
        isp.BeginErrorReadLine();
        string line;
        while ((line = isp.StandardOutput.ReadLine()) != null)
        {
            Console.WriteLine(line);
            Console.Out.Flush();
        }
        isp.WaitForExit();
        return isp.ExitCode;
    }
}
