namespace KonfigWerkzeug
{
    /// <summary>
    /// Byte positions in the payload of the frames sent to the programming adapter.
    /// </summary>
    public class DFU_Index
    {
        public const int DFU_Index_CmdNo = 0;

        // settings frame
        public const int DFU_Index_SetSpiFreq = 2;
        public const int DFU_Index_SetRest = 6;

        // mem file frame; the data follow at 9
        public const int FIDX = 1;
        public const int DFU_Index_FrNo = 2;
        public const int DFU_Index_CSum = 4;
        public const int DFU_Index_FrLen = 5;

        // mem file info frame; the name follows at 6
        public const int DFU_MemInfo_CSum = 1;
        public const int DFU_MemInfo_FrLen = 2;
    }
}
