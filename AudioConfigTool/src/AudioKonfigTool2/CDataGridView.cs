using System.Windows.Forms;

namespace AudioKonfigTool2
{
    /// <summary>
    /// The grid of the playlist controls.
    /// </summary>
    public class CDataGridView : DataGridView
    {
        protected static readonly bool IsMono = System.Type.GetType("Mono.Runtime") != null;

        /// <summary>
        /// Mono raises no RowHeaderMouseClick; a click on a row header raises it here.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            HitTestInfo hit = HitTest(e.X, e.Y);
            if ((hit.Type == DataGridViewHitTestType.RowHeader) && IsMono)
            {
                // The current cell is left first: Mono keeps a removed row's cell as current.
                CurrentCell = null;
                OnRowHeaderMouseClick(new DataGridViewCellMouseEventArgs(-1, hit.RowIndex, e.X, e.Y, e));
            }
        }
    }
}
