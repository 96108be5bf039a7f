/*
 * Result codes: OK is zero, the others count up from one.
 */
namespace AudioKonfigTool2
{
    public enum retType { OK = 0, ERR, ABORT, VERSION_UNSUPPORTED };
}
