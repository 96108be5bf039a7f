using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;



namespace AudioKonfigTool
{
    // *****************
    // ** Definitions **
    // *****************
    class ISD
    {
        /// <summary>
        /// Message type codes for AppVPEntry.MessageType.
        /// </summary>
        public const int MT_NUL = 0x00;               // No message
        public const int MT_WAV = 0x20;              // WAV file
        public const int MT_DAT = 0x04;              // DAT file
        public const int MT_MSG = 0x40;              // Message recorded in a DAT file

        /// <summary>
        /// These lengths must match the fixed char array sizes in the native structs, because
        /// ByValTStr truncates longer strings to SizeConst-1 characters.
        /// </summary>
        public const int maxFileNameLen = 256;                     // Max length of a file name

        public const int maxPathNameLen = 260;                     // Max length of a path name

        // *********
        // ** DLL **
        // *********
        
        // Instantiation
        [DllImport("ExtLib\\ISD.dll")]
        internal static extern IntPtr CreateEP3();

        // General API
        [DllImport("ExtLib\\ISD.dll")]
        internal static extern int GetCpuSpeedEP3(IntPtr classInstance);

        // Voice Prompt Processing
        [DllImport("ExtLib\\ISD.dll")]
        internal static extern int EP3Init(IntPtr appConfigPtr);

        /// <summary>
        /// Ansi marshalling turns each StringBuilder into a char* buffer. Pass builders with enough
        /// Capacity for any output the DLL writes back.
        /// </summary>
        [DllImport("ExtLib\\ISD.dll", CharSet = CharSet.Ansi)]
        internal static extern int EP3CompressVoice(StringBuilder wavFileName,
                                                    StringBuilder binFileName,
                                                    StringBuilder compFileName,
                                                    ref uint size,
                                                    int srCode,
                                                    int compType);

        // Voice File Creation
        [DllImport("ExtLib\\ISD.dll", CharSet = CharSet.Ansi)]
        internal static extern int EP3CreateDownloadFile(short NumOfVP, IntPtr AVPtable);

        /// <summary>
        /// Each table is passed as a pointer to contiguous structs, and each count must not be
        /// larger than the length of its array.
        /// </summary>
        [DllImport("ExtLib\\ISD.dll", CharSet = CharSet.Ansi)]
        internal static extern int EP3CreateDownloadFile2(short NumOfVP,
                                                          [MarshalAs(UnmanagedType.LPArray)] AppVPEntry[] AVPtable,
                                                          short NumOfRM,
                                                          [MarshalAs(UnmanagedType.LPArray)] AppVPEntry[] ARMtable,
                                                          short NumOfVM,
                                                          [MarshalAs(UnmanagedType.LPArray)] AppVMEntry[] AVMtable);


        /// <summary>
        /// The field order and sizes must match the native struct exactly. Reordering fields or
        /// changing SizeConst breaks the DLL's view of the data.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct AppConfigStruct
        {
            /// <summary>
            /// This field uses maxFileNameLen (256), while the other path fields use maxPathNameLen
            /// (260).
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = maxFileNameLen)]
            public string projectDir;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (maxPathNameLen))]
            public string resampleDir;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (maxPathNameLen))]
            public string binDir;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (maxPathNameLen))]
            public string memFileName;

            public byte cklCfg;

            public Double fclk;      // 3000000 .. 10000000
            public Double fs;        // 8000 .. 32000

            public int intMem;
        }


        [StructLayout(LayoutKind.Sequential), Serializable]
        public struct AppVMEntry
        {                           // Location: start of VM in Splash and UTIL parameter memory (b-planes)

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = maxFileNameLen)]
            public string WavFile;                  // Source file name with or without path and extension     

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = maxFileNameLen)]
            public string Tag;                      // Suggested output file name - without path and extension

            public int Num;                         // VM number

            public int NumCmd;                      // Total number of commands which defines the length of the skript

            /// <summary>
            /// Points at unmanaged memory. The caller must keep it allocated while the DLL uses it.
            /// </summary>
            public IntPtr pVMScript;    // Pointer to the VM script
        }


        [StructLayout(LayoutKind.Sequential), Serializable]
        public struct AppVPEntry
        {

            public int Num;                         // VP number

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = maxFileNameLen)]
            public string WavFile;                  // Source file name with or without path and extension

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = maxFileNameLen)]
            public string WavOut;                   // Suggested output file name - without path and extension

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = maxFileNameLen)]
            public string CompName;                 // Compression type name CK_CodecString()

            public UInt32 Size;                     // Size in byte

            public int SRCode;                      // Sample rate code SampleRateCode_Type

            public int CompType;                    // Compression CompType_Type

            public byte MessageType;                // Message type is stored in DAT file and identify this application 

            public UInt32 VPBeginAddress;         // BeginAddress we needed for the File header
        }


        // *****************
        // ** Constructor **
        // *****************
        public ISD()
        {
            // Nothing to do
        }
        //Convert C# Struct in C++ Struct for DLL Usage
        internal static IntPtr CreatePtrToStruct(Object structObj)
        {
            // The memory is unmanaged and is not collected, so every pointer from here must be
            // passed to ReleasePtrToStruct.
            IntPtr structPtr = Marshal.AllocHGlobal(Marshal.SizeOf(structObj));
            // The false flag means the block is fresh and holds nothing to free first.
            Marshal.StructureToPtr(structObj, structPtr, false);

            return structPtr;
        }
        internal static void ReleasePtrToStruct(IntPtr structPtr)
        {

            Marshal.FreeHGlobal(structPtr);
        }

        internal static IntPtr CreatePtrToString(string str)
        {
            // The caller must free this pointer with Marshal.FreeHGlobal.
            return Marshal.StringToHGlobalAnsi(str);
        }
    }
}
