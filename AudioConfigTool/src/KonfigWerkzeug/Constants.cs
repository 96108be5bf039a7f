/*
 * Gathers compile-time constants in one place: serial-port settings, timeouts, buffer and field
 * sizes, single-byte command and status codes, and text labels. Being const, each value is copied
 * into referencing assemblies when they are compiled, so those assemblies see a change only after
 * they are rebuilt.
 */
using System.IO.Ports;

namespace KonfigWerkzeug
{
	public class Constants
	{

		public const bool FlagDebug = false;

		/// <summary>
		/// Held as strings rather than numbers, so code that needs the numeric value must parse it
		/// first.
		/// </summary>
		public const string PARAM_FLASHBAUD = "38400";
		public const string PARAM_OSCILLATOR = "10000";

		/// <summary>
		/// Typed short, whose range ends at 32767, so both sizes fit; the buffer size, 2048, is
		/// exactly half the frame size, 4096.
		/// </summary>
		public const short PARAM_MEMFRAMESIZE = 4096;
		public const short PARAM_BUFFERSIZE = 2048;
		public const int PARAM_MEMNAME_LENGTH = 20;
		public const int PARAM_SETTINGS_LENGTH = 7;


		// command definitions
		public const byte PROG = 12;
		public const byte CONN = 14;
		public const byte CONN_OK = 15;
		public const byte RES = 17;
		public const byte ACK = 18;
		public const byte NOT_ACK = 19;
		public const byte SEND_ERR = 20;

		public const byte TEST_DEVICE_OK = 21;
		public const byte TEST_EEPROM_NOK = 240;
		/// <summary>
		/// Written in hex, unlike its neighbours: 0x0F is 15, the same value as CONN_OK, and the
		/// failure codes combine bitwise, since 240 is 0xF0 and 0xF0 | 0x0F gives 255.
		/// </summary>
		public const byte TEST_FLASH_NOK = 0x0F;
		public const byte TEST_EE_FL_NOK = 255;

		public const byte ERASE_FLASH_OK = 24;
		public const byte ERASE_FLASH_ERR = 25;

		public const byte MEM_INFO_OK = 42;
		public const byte COM_INF_NOK = 43;
		public const byte SPI_INF_NOK = 44;
		public const byte EMV_INF_NOK = 45;

		public const byte MEM_PROG_OK = 64;
		public const byte MEM_PROG_ERR = 65;
		public const byte MEM_PROG_TRANS_ERR = 66;
		public const byte MEM_PROG_TRANS_FRQ = 67;
		public const byte MEM_PROG_TRANS_OK = 68;

		public const byte MEMFILE_FIRST = 80;
		public const byte MEMFILE_NEXT = 81;
		public const byte MEMFILE_LAST = 82;

		public const byte MEM_WRITE_OK = 83;
		public const byte MEM_WRITE_NOK = 84;

		public const byte INVALID_MEMFILE = 85;

		public const byte INVALID_STTINGS = 32;

		public const byte SOL = 58;
		public const byte EOL = 59;

		public const byte MEMFILE_PROG = 33;

		public const byte DEVICE_TEST = 34;
		public const byte MEMFILE_CHECK = 35;
		public const byte ERASE_FLASH = 36;
		public const byte MEMFILE_FLASH = 37;
		public const byte SETTINGS_TO_PA = 38;
		public const byte SETTINGS_FROM_PA = 39;
		public const byte MEM_INFO_TO_PA = 40;
		public const byte MEM_INFO_FROM_PA = 41;

		public const int CONN_STAT = 0;

		public const int ComportSleepTimer = 200;

		public const int ComportReadTimeout = 7000;
		public const int ComportWriteTimeout = 5000;

		public const string comportname = "COM1";
		public const int ComportBitRate = 1152000;
		/// <summary>
		/// Handshake is an enum from System.IO.Ports, which is why it can be declared const and why
		/// that namespace is imported.
		/// </summary>
		public const Handshake ComportHandshake = Handshake.None;

		public const byte FW_VERS = 39;

		public const string STR_COM_PORT_PREFIX = "COM";
		public const string STR_COM_PORT_SCAN = "scan ...";

		public const string STR_INITIALIZE = "initialize ...";
		public const string STR_CONNECT = "connect ...";

		public const string STR_DISCONNECT = "disconnect";
		public const string STR_CONNECTED = "connected";
		public const string STR_DISCONNECTED = "disconnected";

		public const string STR_RESTORE_MODE = "restore mode";
		public const string STR_FLASH_MODE = "flash mode";
		public const string STR_ERASE_MODE = "erase mode";
		public const string STR_PROG_MODE = "programming mode";

		public const string STR_CLEAR = "clear";
		/// <summary>
		/// Ends in a space, so text appended directly to it stays separated.
		/// </summary>
		public const string STR_VERSION = "Vers. ";
		public const string STR_RESET = "reset";
		public const string STR_FW_VERSION = "fw_vers";
		public const string STR_DISP_STATUS = "DisplayStatus";
		public const string STR_DISP_STATUS2 = "DisplayStatus2";
		public const string STR_DISP_STATUSBOX = "DisplayStatusBox";
		public const string STR_CHECK_RCV_DATA = "CheckReceivedData";

		/// <summary>
		/// Values 81 to 84 here are also used by MEMFILE_NEXT through MEM_WRITE_NOK, so a received
		/// byte cannot be told apart by value alone.
		/// </summary>
		public const byte MODEMLINE_INVERT = 81;
		public const byte MODEMLINE_SWAP = 82;

		public const byte RESET_PROG_MODE = 83;
		public const byte RESET_RUN_MODE = 84;

	}
}
