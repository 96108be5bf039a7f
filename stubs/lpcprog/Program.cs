// Stand-in for lpcprog.exe, the NXP LPC ISP programmer that the program ships in includes\.
// lpcprog is a build of lpc21isp, so this console program hands its arguments on to Debian's
// /usr/bin/lpc21isp and passes its output, line by line, and its exit code through; a port that
// cannot be opened is reported with the Windows error code, as the Windows build does.
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;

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
            // lpcprog.exe, a Windows build, names the Windows error: 2 no such port, 5 held.
            Match cant = Regex.Match(line, @"^(Can't open COM-Port .*!) \(Error: (\d+)d");
            if (cant.Success)
                line = cant.Groups[1].Value + " - Error: " + (cant.Groups[2].Value == "16" ? "5" : cant.Groups[2].Value);
            Console.WriteLine(line);
            Console.Out.Flush();
        }
        isp.WaitForExit();
        return isp.ExitCode;
    }
}
