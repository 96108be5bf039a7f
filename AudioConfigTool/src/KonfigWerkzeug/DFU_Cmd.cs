namespace KonfigWerkzeug
{
    /// <summary>
    /// Command bytes sent to the programming adapter as payload[0] of a frame. The values are the
    /// command definitions in Constants.
    /// </summary>
    public enum DFU_Cmd : byte
    {
        DFU_RdDeviceInfo = Constants.CONN,
        DFU_Prog = Constants.MEMFILE_PROG,
        DFU_Test = Constants.DEVICE_TEST,
        DFU_Erase = Constants.ERASE_FLASH,
        DFU_MemFile = Constants.MEMFILE_FLASH,
        DFU_Settings = Constants.SETTINGS_TO_PA,
        DFU_RdSettings = Constants.SETTINGS_FROM_PA,
        DFU_MemFileInfo = Constants.MEM_INFO_TO_PA,
        DFU_RdMemFileInfo = Constants.MEM_INFO_FROM_PA
    }
}
