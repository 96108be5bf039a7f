/*
 * Exposes native functions of EP3.dll, loaded from the ExtLib path, as static methods for managed
 * callers. CEP3, AppConfig, AppVPEntry and AppVMEntry are marshalled by reference or as arrays, so
 * their managed layouts must match what the native library expects.
 */
using System.Runtime.InteropServices;  //namespace for DLLImport

namespace KonfigWerkzeug
{
    public class EP3Import
    {

        #region .dll functions

        [DllImport("ExtLib\\EP3.dll")]
        public static extern int EP3Init([MarshalAs(UnmanagedType.Struct)] ref CEP3 Cep3, [MarshalAs(UnmanagedType.Struct)] ref AppConfig AppCfg);

        [DllImport("ExtLib\\EP3.dll")]
        public static extern int EP3CompressVoice([MarshalAs(UnmanagedType.LPStr)] string WavFile, [MarshalAs(UnmanagedType.LPStr)] string BinName, [MarshalAs(UnmanagedType.LPStr)] string CompName, [MarshalAs(UnmanagedType.U4)] out uint Size, [MarshalAs(UnmanagedType.I4)] int SRCode, [MarshalAs(UnmanagedType.I4)] int CompType);

        [DllImport("ExtLib\\EP3.dll")]
        public static extern void EP3CreateDownloadFile([MarshalAs(UnmanagedType.I4)] int NumOfVP, [MarshalAs(UnmanagedType.LPArray)] AppVPEntry[] AVPtable);

        /// <summary>
        /// LPArray passes only a pointer, so each NumOf count tells the native code how many
        /// entries its table holds and must not exceed the array length.
        /// </summary>
        [DllImport("ExtLib\\EP3.dll")]
        public static extern void EP3CreateDownloadFile2([MarshalAs(UnmanagedType.I4)] int NumOfVP, [MarshalAs(UnmanagedType.LPArray)] AppVPEntry[] AVPtable, [MarshalAs(UnmanagedType.I4)] int NumOfRM, [MarshalAs(UnmanagedType.LPArray)] AppVPEntry[] ARMtable, [MarshalAs(UnmanagedType.I4)] int NumOfVM, [MarshalAs(UnmanagedType.LPArray)] AppVMEntry[] AVMtable);


        [DllImport("ExtLib\\EP3.dll")]
        public static extern int GetCpuSpeedEP3();

        [DllImport("ExtLib\\EP3.dll")]
        public static extern void CreateEP3();

        [DllImport("ExtLib\\EP3.dll")]
        public static extern void EP3FreeAll();

        [DllImport("ExtLib\\EP3.dll")]
        public static extern void DestroyEP3();



        #endregion

    }

}
