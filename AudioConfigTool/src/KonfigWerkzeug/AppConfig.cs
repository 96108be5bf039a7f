/*
 * Mirrors one configuration record for native marshalling: four inline fixed-length strings, one
 * pointer string, two doubles and a 32-bit integer, in declaration order.
 */
using System;
using System.Runtime.InteropServices;

namespace KonfigWerkzeug
{
    public struct AppConfig
    {
        /// <summary>
        /// Marshalling cuts a longer string to 255 characters plus a terminating null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string ProjectDir;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string ResampleDir;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string BinDir;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string MemFileName;
        [MarshalAs(UnmanagedType.LPStr)]
        public string ClkCfg;
        [MarshalAs(UnmanagedType.R8)]
        public double Fclk;
        [MarshalAs(UnmanagedType.R8)]
        public double Fs;
        public Int32 IntMem;
    }
}
