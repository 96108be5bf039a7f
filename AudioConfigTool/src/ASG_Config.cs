/// <summary>
/// Configuration of the audio transducer edited in the audio configuration windows: the playlist
/// of the 63 binary inputs and the parameters that GEN_PICCONF writes to the module's .dat file
/// and PRINT_Config prints. Index 0 of PlayListData is not used.
/// </summary>
public class ASG_Config
{
    public struct PlayListEntry
    {
        public bool Active;
        public string AudioFile;
        public bool EnAck;
        public bool Loop;
        /// <summary>
        /// Level 0..7; 7 is -0 dB and each step below is 6.5 dB quieter.
        /// </summary>
        public byte Volume;
    }

    public PlayListEntry[] PlayListData = new PlayListEntry[64];

    /// <summary>
    /// Low and high threshold of the six inputs; a low value of 0 is AUTO.
    /// </summary>
    public byte[] ParamLowValue = new byte[6];
    public byte[] ParamHighValue = new byte[6];

    /// <summary>
    /// Accept and ignore time in 10 ms steps.
    /// </summary>
    public byte ParamTaccept;
    public byte ParamTignore;

    /// <summary>
    /// Input combination of the acknowledge, stored plus 64.
    /// </summary>
    public byte AckCombination;

    public bool EnOnlyPosEdge;
    public bool EnAckAll;
    public bool EnCommandBuffer;
    public bool EnPreemptiveScheduling;
    public bool EnPoti;
}
