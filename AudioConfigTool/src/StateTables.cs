/*
 * Groups static string-to-integer lookup tables for states, types, modes and formats; none is
 * created here, so each is null until assigned.
 */
using System.Collections.Generic;

class StateTables
{
    #region hashtable simulation
    /// <summary>
    /// With the default comparer, keys match case-sensitively.
    /// </summary>
    internal static Dictionary<string, int> ConnectStates;
    internal static Dictionary<string, int> DeviceStates;
    internal static Dictionary<string, int> DeviceResultStates;
    internal static Dictionary<string, int> InterfaceTypes;
    internal static Dictionary<string, int> ScanModes;
    internal static Dictionary<string, int> TransferTypes;
    internal static Dictionary<string, int> ConnectionTokens;
    internal static Dictionary<string, int> FileTypes;
    internal static Dictionary<string, int> SampleFormats;
    #endregion
}
