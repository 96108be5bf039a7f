namespace AudioKonfigTool
{
    /// <summary>
    /// The playlist grid; the same control as the one of AudioKonfigTool2.
    /// </summary>
    public class CDataGridView : AudioKonfigTool2.CDataGridView
    {
    }
}
