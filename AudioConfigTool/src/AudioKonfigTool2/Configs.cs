using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace AudioKonfigTool2
{
    /* 
    * Config data structures and File descriptions
    * All Parsing functions and 
    * default Configs are implemented 
    * 
    * Config File To Generade the Device
    * Binary, Project and Mem File:
    * WAV-FormatSection
    * <DevCfg>00hexvalues</DevCfg>
    * 
    * binary:
    *  
    * Configuration Header
    * <DevCfg>
    *      Byte0 = Revision
    *      Byte1 = VolumeCtrl
    *      Byte2 = CMD Buffer
    *      Byte3 = DebounceTime
    *      Byte4 = IgnoreTime
    *      Byte5 = Triggermode
    *      Byte6 = PreemptScd
    *      Byte7 = AckComb
    *      Byte8 = Clear CMD buffer
    *      Byte9 = enable load
    *      ByteA-E = config id
    *      ByteF = crc8
    *      
    *  Signalconfig (for each signal)
    *  <SidCfg>
    *      Byte0 = Mode
    *      Byte1 = Switch ON Level
    *      Byte2 = Switch OFF Level
    *      Byte3 = Group
    *      Byte4,5 = reserved
    *      Byte6 = reserved
    *      Byte7 = crc8
    *      
    *  Audioconfig (for each file)
    *  <AudCfg>
    *      Byte0[31:24] = address offset
    *      Byte1[23:16] = address offset
    *      Byte2[15:8] = address offset
    *      Byte3[7:0] = address offset
    *      Byte4[31:24] = file length
    *      Byte5[23:16] = file length
    *      Byte6[15:8] = file length
    *      Byte7[7:0] = file length
    *      Byte8 = format (FFh invalid, 0h pcm, 1h - A-law)
    *      Byte9 = acknowledge
    *      ByteA = loop
    *      ByteB = volume
    *      ByteC = play once
    *      ByteD,E = reserved
    *      ByteF = crc8
    *
    * File Structure of Config Files:
    * 
       
Line:  0, File Header                 -> ASG-FILE-V.1.1.0
Line:  1, Config Data Header          -> ASG-CONFDATA-SEG
Line:  2, Device Config Header        -> ASG-DEVICONF-SEG
Line:  3, DSC Device Data +           -> xx xx xx xx xx xx xx xx xx xx xx xx xx xx xx xx
Line:  4, Signal Config Ch0 Header    -> ASG-SIGNCONF-SEG
Line:  5, Signal Config Ch0 Data      -> xx xx xx xx xx xx xx xx xx xx xx xx xx xx xx xx
Line:  6, Signal Config Ch1 Header    -> ASG-SIGNCONF-SEG
Line:  7, Signal Config Ch1 Data      -> xx xx xx xx xx xx xx xx xx xx xx xx xx xx xx xx
Line:  8, Signal Config Ch2 Header    -> ASG-SIGNCONF-SEG
Line:  9, Signal Config Ch2 Data      -> xx xx xx xx xx xx xx xx xx xx xx xx xx xx xx xx
Line: 10, Signal Config Ch3 Header    -> ASG-SIGNCONF-SEG
Line: 11, Signal Config Ch3 Data      -> xx xx xx xx xx xx xx xx xx xx xx xx xx xx xx xx
Line: 12, Signal Config Ch4 Header    -> ASG-SIGNCONF-SEG
Line: 13, Signal Config Ch4 Data      -> xx xx xx xx xx xx xx xx xx xx xx xx xx xx xx xx
Line: 14, Signal Config Ch5 Header    -> ASG-SIGNCONF-SEG
Line: 15, Signal Config Ch5 Data      -> xx xx xx xx xx xx xx xx xx xx xx xx xx xx xx xx

Line: 16, Audio Config File0 Header?  -> ASG-AUDICONF-SEG
Line: 17, Audio Config File0 Data     -> xx xx 00 00 xx xx xx xx xx xx 00 00 00 00 00 00
Line: 18, Audio Config File1 Header?  -> ASG-AUDICONF-SEG
Line: 19, Audio Config File1 Data     -> xx xx 00 00 xx xx xx xx xx xx 00 00 00 00 00 00
--> (Max 64)
Line: 83, Audio Config File64 Header?  -> ASG-AUDICONF-SEG
Line: 84, Audio Config File64 Data     -> xx xx 00 00 xx xx xx xx xx xx 00 00 00 00 00 00

Line: 85, File Description Header     -> ASG-FDESCR-SEG
Line: 86, File Config  Header         -> ASG-PLAYLIST-SEG
Line: 87, File Config FileName[0]     -> sra12kHz.mp3

--> (Max 64 Files)
Line: ??, File Config  Header[64]     -> ASG-PLAYLIST-SEG
Line: ??, File Config FileName[63]    -> sra12kHz.mp3

Line: ??, File Footer                 -> GES-TSILYALP-GSA
    */
    public class Configs
    {
        /// <summary>
        /// Magic strings that mark each segment of the config file. Every segment header, apart
        /// from the file header, is exactly 16 characters, which is the width of one 16-byte data
        /// row.
        /// </summary>
        public const string MgcStrFileHdr = "ASG-FILE-";
        public const string MgcStrFileVersion = "V.1.1.0";
        /// <summary>
        /// Versions a loader may accept. The current version has to stay in this list, or files
        /// written by this build are rejected.
        /// </summary>
        public static readonly string[] MgcStrFileVersionCompatibilityList = new string[] { "V.1.1.0", "V.1.0.0" };
        public const string MgcStrDevCfg = "ASG-DEVICONF-SEG";
        public const string MgcStrSigCfg = "ASG-SIGNCONF-SEG";
        public const string MgcStrAudCfg = "ASG-AUDICONF-SEG";
        public const string MgcStrPlayBegin = "ASG-PLAYLIST-SEG";
        /// <summary>
        /// The footer is the playlist marker written backwards. Changing either string breaks
        /// detection of the end of the playlist.
        /// </summary>
        public const string MgcStrPlayEnd = "GES-TSILYALP-GSA";

        /// <summary>
        /// A group value of 0xff means the signal or file belongs to no group. The defaults below
        /// rely on this.
        /// </summary>
        public const byte SIGNAL_CONFIG_INVALID_GROUP = 0xff;
        /// <summary>
        /// Upper bound on audio config records.
        /// </summary>
        public const byte AUDIO_CONFIG_NUMBER_MAX = 64;

        public enum AudioType : int
        {
            NONE = 0,
            MP3  = 1,
            WAV  = 2
        }

        /// <summary>
        /// Factory device record. The CRC is left at zero, so it must be computed before the record
        /// is written out.
        /// </summary>
        public static readonly DeviceConfig defaultDevCfg = new DeviceConfig
        {
            Revision      = 0x00,
            VolumeCtrl    = 0xff,
            CmdBuf        = 0x00,
            DebounceTime  = 50,
            IgnoreTime    = 50,
            TriggerMode   = 0x00,
            PreemptScd    = 0x00,
            AckComb       = 0x00,
            ClrCmdComb    = 0x00,
            EnableLoad    = 0x00,
            ConfIdByte0   = 0x00,
            ConfIdByte1   = 0x00,
            ConfIdByte2   = 0x00,
            ConfIdByte3   = 0x00,
            ConfIdByte4   = 0x00,
            CrcChecksum   = 0x00
        };

        /// <summary>
        /// Default signal record. The switch-on level (60) is kept above the switch-off level (20),
        /// which leaves a gap between the two thresholds.
        /// </summary>
        public static readonly SignalConfig defaultSigCfg = new SignalConfig
        {
            Mode          = 0x00,
            SwitchOnLvl   = 60,
            SwitchOffLvl  = 20,
            Group         = SIGNAL_CONFIG_INVALID_GROUP,
            reserved0     = 0x00,
            reserved1     = 0x00,
            CrcChecksum   = 0x00
        };

        /// <summary>
        /// An all-zero audio record, with its Format byte set to 0.
        /// </summary>
        public static readonly AudioConfig defaultAudCfg = new AudioConfig
        {
            BaseAddr      = 0x00000000,
            Length        = 0x00000000,
            Format        = 0x00,
            Acknowledge   = 0x00,
            Loop          = 0x00,
            Volume        = 0x00,
            PlayOnce      = 0x00,
            reserved1     = 0x00,
            CrcChecksum   = 0x00
        };

        /// <summary>
        /// Default playlist entry with no path and no group. Cfg is a struct, so each copy carries
        /// its own AudioConfig.
        /// </summary>
        public static readonly AudioFile defaultAudFile = new AudioFile
        {
            Path          = "",
            group         = SIGNAL_CONFIG_INVALID_GROUP,
            Cfg           = defaultAudCfg
        };

        /// <summary>
        /// Turns a marshalable struct into its raw bytes. For the three config structs this gives
        /// 16, 8 or 16 bytes laid out by their FieldOffset attributes. Multi-byte fields come out
        /// in host order (little-endian on x86), not in the big-endian order the layout notes
        /// describe.
        /// </summary>
        public static byte[] GetAsByte(object obj)
        {
            int objSize = Marshal.SizeOf(obj);
            byte[] objBuf = new byte[objSize];
            IntPtr pObj = Marshal.AllocHGlobal(objSize);
            // fDeleteOld is true while the block is still fresh from AllocHGlobal. This is
            // harmless only because these structs contain no reference fields.
            Marshal.StructureToPtr(obj, pObj, true);
	        Marshal.Copy(pObj, objBuf, 0, objSize);
	        Marshal.FreeHGlobal(pObj);

            return objBuf;
        }

        /// <summary>
        /// Returns the byte size for the three config record types, and -1 for null or any other
        /// type.
        /// </summary>
        public static int GetStructSize(object obj)
        {
            if (obj == null)
            {
                return -1;
            }

            Type t = obj.GetType();
            if (t == typeof(DeviceConfig)) return Marshal.SizeOf(typeof(DeviceConfig));
            else if (t == typeof(SignalConfig)) return Marshal.SizeOf(typeof(SignalConfig));
            else if (t == typeof(AudioConfig)) return Marshal.SizeOf(typeof(AudioConfig));

            return -1;
        }

        /// <summary>
        /// The 16-byte device header. Offsets are fixed so the bytes match the firmware record, and
        /// CrcChecksum must stay the last byte.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct DeviceConfig
        {
            [MarshalAs(UnmanagedType.U1)][FieldOffset(0x0)]public byte Revision;
            [MarshalAs(UnmanagedType.U1)][FieldOffset(0x1)]public byte VolumeCtrl;
            [MarshalAs(UnmanagedType.U1)][FieldOffset(0x2)]public byte CmdBuf;
            [MarshalAs(UnmanagedType.U1)][FieldOffset(0x3)]public byte DebounceTime;
            [MarshalAs(UnmanagedType.U1)][FieldOffset(0x4)]public byte IgnoreTime;
            [MarshalAs(UnmanagedType.U1)][FieldOffset(0x5)]public byte TriggerMode;
            [MarshalAs(UnmanagedType.U1)][FieldOffset(0x6)]public byte PreemptScd;
            [MarshalAs(UnmanagedType.U1)][FieldOffset(0x7)]public byte AckComb;
            [MarshalAs(UnmanagedType.U1)][FieldOffset(0x8)]public byte ClrCmdComb;
            [MarshalAs(UnmanagedType.U1)][FieldOffset(0x9)]public byte EnableLoad;
            [MarshalAs(UnmanagedType.U1)][FieldOffset(0xa)]public byte ConfIdByte0;
            [MarshalAs(UnmanagedType.U1)][FieldOffset(0xb)]public byte ConfIdByte1;
            [MarshalAs(UnmanagedType.U1)][FieldOffset(0xc)]public byte ConfIdByte2;
            [MarshalAs(UnmanagedType.U1)][FieldOffset(0xd)]public byte ConfIdByte3;
            [MarshalAs(UnmanagedType.U1)][FieldOffset(0xe)]public byte ConfIdByte4;
            [MarshalAs(UnmanagedType.U1)][FieldOffset(0xf)]public byte CrcChecksum;
        }

        /// <summary>
        /// The 8-byte per-signal record. reserved0 fills bytes 4 and 5, and the CRC sits at offset
        /// 7.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct SignalConfig
        {
            [MarshalAs(UnmanagedType.U1)][FieldOffset(0x0)]public byte Mode;
            [MarshalAs(UnmanagedType.U1)][FieldOffset(0x1)]public byte SwitchOnLvl;
            [MarshalAs(UnmanagedType.U1)][FieldOffset(0x2)]public byte SwitchOffLvl;
            [MarshalAs(UnmanagedType.U1)][FieldOffset(0x3)]public byte Group;
            [MarshalAs(UnmanagedType.U2)][FieldOffset(0x4)]public UInt16 reserved0;
            [MarshalAs(UnmanagedType.U1)][FieldOffset(0x6)]public byte reserved1;
            [MarshalAs(UnmanagedType.U1)][FieldOffset(0x7)]public byte CrcChecksum;
        }

        /// <summary>
        /// The 16-byte per-file record. reserved1 at offset 0xd is an unaligned UInt16 spanning 0xd
        /// and 0xe, which only an explicit layout allows.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct AudioConfig
        {
            [MarshalAs(UnmanagedType.U4)][FieldOffset(0x0)]public UInt32 BaseAddr;
            [MarshalAs(UnmanagedType.U4)][FieldOffset(0x4)]public UInt32 Length;
            [MarshalAs(UnmanagedType.U1)][FieldOffset(0x8)]public byte Format;
            [MarshalAs(UnmanagedType.U1)][FieldOffset(0x9)]public byte Acknowledge;
            [MarshalAs(UnmanagedType.U1)][FieldOffset(0xa)]public byte Loop;
            [MarshalAs(UnmanagedType.U1)][FieldOffset(0xb)]public byte Volume;
            [MarshalAs(UnmanagedType.U1)][FieldOffset(0xc)]public byte PlayOnce;
            [MarshalAs(UnmanagedType.U2)][FieldOffset(0xd)]public UInt16 reserved1;
            [MarshalAs(UnmanagedType.U1)][FieldOffset(0xf)]public byte CrcChecksum;
        }

        // AudioFile Struct is only for intern reference of audiofiles and cfgfiles
        public struct AudioFile
        {
            public String Path;
            public int group;
            public AudioConfig Cfg;
        }

        /// <summary>
        /// Builds a DeviceConfig from raw bytes. A null input gives an all-zero struct. The input
        /// must be at least 16 bytes, because PtrToStructure reads the full struct size from a
        /// buffer sized to data.Length. Extra bytes are ignored.
        /// </summary>
        public static DeviceConfig ParseDevCfg(byte[] data)
        {
            DeviceConfig dev = new DeviceConfig();
            if (data == null)
            {
                return dev;
            }

            IntPtr ptr = Marshal.AllocHGlobal(data.Length);
            Marshal.Copy(data, 0, ptr, data.Length);
            dev = (DeviceConfig)Marshal.PtrToStructure(ptr, typeof(DeviceConfig));
            Marshal.FreeHGlobal(ptr);

            return dev;
        }

        /// <summary>
        /// Same contract as ParseDevCfg, but the input needs at least 8 bytes.
        /// </summary>
        public static SignalConfig ParseSigCfg(byte[] data)
        {
            SignalConfig sig = new SignalConfig();
            if (data == null)
            {
                return sig;
            }

            IntPtr ptr = Marshal.AllocHGlobal(data.Length);
            Marshal.Copy(data, 0, ptr, data.Length);
            sig = (SignalConfig)Marshal.PtrToStructure(ptr, typeof(SignalConfig));
            Marshal.FreeHGlobal(ptr);

            return sig;
        }

        /// <summary>
        /// Same contract as ParseDevCfg, but the input needs at least 16 bytes.
        /// </summary>
        public static AudioConfig ParseAudCfg(byte[] data)
        {
            AudioConfig aud = new AudioConfig();
            if (data == null)
            {
                return aud;
            }

            IntPtr ptr = Marshal.AllocHGlobal(data.Length);
            Marshal.Copy(data, 0, ptr, data.Length);
            aud = (AudioConfig)Marshal.PtrToStructure(ptr, typeof(AudioConfig));
            Marshal.FreeHGlobal(ptr);

            return aud;
        }

        /// <summary>
        /// Total binary config size: 16 + 6×8 + 64×16 = 1088 bytes.
        /// </summary>
        public static int DefaultCfgSize()
        {
            int size = Marshal.SizeOf(typeof(DeviceConfig));
            // Add size of SignalConfig (for all signals)
            size += Marshal.SizeOf(typeof(SignalConfig)) * 6;
            // Add size of AudioConfig (for all files)
            size += Marshal.SizeOf(typeof(AudioConfig)) * AUDIO_CONFIG_NUMBER_MAX;

            return size;
        }
    }
}
