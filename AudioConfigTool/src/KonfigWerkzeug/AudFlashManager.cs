using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

namespace KonfigWerkzeug
{
	//EVAM
	public struct AppVMEntry
	{
		/// <summary>
		/// ByValTStr with SizeConst=256 marshals as a fixed inline buffer, so longer strings are
		/// truncated and the last slot holds the terminator.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)] public string WavFile;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)] public string Tag;
		public int Num;
		public int NumCmd;
		public byte Cmd;
		public int Data;			
	}

	//Audio File
	public struct AppVPEntry
	{
		public int Num;//1-base 
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)] public string WavFile;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)] public string WavOut;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)] public string CompName;

		/// <summary>
		/// Holds a byte size or a duration in milliseconds depending on use.
		/// </summary>
		public uint Size;//or total length of voice out in msec

		public int   SRCode;//Sample Rate code
		public int   CompType;//Compression type (or NumBits for Adaptive 16-bit)

	    //for EP2
		public byte  MessageType;
		public uint VPBeginAddress;
	}

	public struct CEP3
	{
		/// <summary>
		/// SizeConst=260 gives each path a fixed 260-character inline buffer when marshalled.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=260)] public string ProjectDir;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=260)] public string ProjectName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=260)] public string cfgFileName;
		/// <summary>
		/// The export is resolved from EP3.dll on first call, so a missing DLL throws
		/// DllNotFoundException there.
		/// </summary>
		[DllImport("EP3.dll")]
		public static extern int GetCpuSpeedEP3();
		
	};
}
