/*
 * Declares P/Invoke entry points into the native library ExtLib\ISD.dll and the sequential structs
 * passed to it. Helpers copy a struct or an ANSI string into unmanaged memory. EP3Init takes such
 * a pointer to an AppConfigStruct, and GetCpuSpeedEP3 takes the handle that CreateEP3 returns.
 * Every block the helpers allocate stays owned by the caller until ReleasePtrToStruct frees it.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;


namespace AudioKonfigTool2
{
    class ISD
    {
        // Message types
        public const int MT_NUL = 0x00000000;
        public const int MT_WAV = 0x00000020;
        public const int MT_DAT = 0x00000004;
        public const int MT_MSG = 0x00000040;

        public const int maxFileNameLen = 256;
        public const int maxPathNameLen = 260;

        /// <summary>
        /// Field order and the SizeConst lengths fix every byte offset, so they must match the
        /// native declaration. Strings are stored inline and truncated to fit with a terminator.
        /// Padding aligns the doubles that follow cklCfg.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct AppConfigStruct
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = maxFileNameLen)]
            public String projectDir;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = maxPathNameLen)]
            public String resampleDir;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = maxPathNameLen)]
            public String binDir;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = maxPathNameLen)]
            public String memFileName;
            public byte cklCfg;
            public double fclk;
            public double fs;
            public Int32 intMem;
        }

        [Serializable, StructLayout(LayoutKind.Sequential)]
        public struct AppVPEntry
        {
            public Int32 Num;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = maxFileNameLen)]
            public String WavFile;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = maxFileNameLen)]
            public String WavOut;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = maxFileNameLen)]
            public String CompName;
            public UInt32 Size;
            public Int32 SRCode;
            public Int32 CompType;
            public Byte MessageType;
            public UInt32 VPBeginAddress;
        }

        [Serializable, StructLayout(LayoutKind.Sequential)]
        public struct AppVMEntry
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = maxFileNameLen)]
            public String WavFile;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = maxFileNameLen)]
            public String Tag;
            public Int32 Num;
            public Int32 NumCmd;
            /// <summary>
            /// Passed through unchanged: the memory it points at belongs to the caller and must
            /// stay valid during any call that receives this entry.
            /// </summary>
            public IntPtr pVMScript;
        }

        /// <summary>
        /// Returns a native instance handle, which GetCpuSpeedEP3 takes as classInstance.
        /// </summary>
        [DllImport("ExtLib\\ISD.dll")]
        internal static extern IntPtr CreateEP3();

        [DllImport("ExtLib\\ISD.dll")]
        internal static extern int GetCpuSpeedEP3(IntPtr classInstance);

        [DllImport("ExtLib\\ISD.dll")]
        internal static extern int EP3Init(IntPtr appConfigPtr);

        /// <summary>
        /// The StringBuilders are marshalled as ANSI character buffers, and size is written back
        /// through the ref parameter.
        /// </summary>
        [DllImport("ExtLib\\ISD.dll", CharSet = CharSet.Ansi)]
        internal static extern int EP3CompressVoice(StringBuilder wavFileName, StringBuilder binFileName, StringBuilder compFileName, ref UInt32 size, int srCode, int compType);

        [DllImport("ExtLib\\ISD.dll", CharSet = CharSet.Ansi)]
        internal static extern int EP3CreateDownloadFile(short NumOfVP, IntPtr AVPtable);

        /// <summary>
        /// Each array is passed as a pointer to its first element, so each count must not exceed
        /// the length of its array.
        /// </summary>
        [DllImport("ExtLib\\ISD.dll", CharSet = CharSet.Ansi)]
        internal static extern int EP3CreateDownloadFile2(short NumOfVP, [MarshalAs(UnmanagedType.LPArray)] AppVPEntry[] AVPtable,
            short NumOfRM, [MarshalAs(UnmanagedType.LPArray)] AppVPEntry[] ARMtable, short NumOfVM, [MarshalAs(UnmanagedType.LPArray)] AppVMEntry[] AVMtable);


        internal static IntPtr CreatePtrToStruct(Object structObj)
        {
            IntPtr mPtr = Marshal.AllocHGlobal(Marshal.SizeOf(structObj));
            // false because the block is freshly allocated and holds no earlier structure to clean
            // up; the caller must free it with ReleasePtrToStruct.
            Marshal.StructureToPtr(structObj, mPtr, false);
            return mPtr;
        }

        internal static void ReleasePtrToStruct(IntPtr structPtr)
        {
            Marshal.FreeHGlobal(structPtr);
        }

        internal static IntPtr CreatePtrToString(String str)
        {
            // StringToHGlobalAnsi allocates from the same global heap, so ReleasePtrToStruct can
            // free this block as well.
            return Marshal.StringToHGlobalAnsi(str);
        }    
        
    }
}
