using System.Windows.Forms;

namespace AudioKonfigTool2
{
    /// <summary>
    /// The grid of the playlist controls.
    /// </summary>
    public class CDataGridView : DataGridView
    {
    }
}
