namespace KonfigWerkzeug
{
    /// <summary>
    /// Reply codes of the programming adapter, the frame types of a mem file transfer and the
    /// lengths of the settings and mem info replies.
    /// </summary>
    public class DFU_ReplyCodes
    {
        public const byte bootloaderMode = Constants.PROG;
        public const byte Ack = Constants.CONN_OK;
        public const byte DONE = Constants.ACK;
        public const byte ERR = 0x13;
        public const byte ERR_Timeout = 0x14;
        /// <summary>
        /// The adapter did not answer the erase command.
        /// </summary>
        public const byte UNKNOWN = 0x14;
        public const byte DFU_UserConfig = Constants.MEM_PROG_TRANS_FRQ;
        public const byte DataFrameStart = Constants.MEMFILE_FIRST;
        public const byte DataFrame = Constants.MEMFILE_NEXT;
        public const byte DataFrameStop = Constants.MEMFILE_LAST;
        public const byte SendDataReply = Constants.MEM_WRITE_OK;
        /// <summary>
        /// Length of the settings reply: reply code, checksum, 4 bytes SPI clock, firmware version.
        /// </summary>
        public const int DFU_Settings = Constants.PARAM_SETTINGS_LENGTH;
        /// <summary>
        /// Length of the mem info reply: reply code, checksum, 4 bytes size, 20 bytes name.
        /// </summary>
        public const int DFU_MemInfo = 6 + Constants.PARAM_MEMNAME_LENGTH;
    }
}
