using System.Windows.Forms;

namespace AudioKonfigTool
{
    /// <summary>
    /// The playlist grid; the same control as the one of AudioKonfigTool2. Under Mono it also
    /// raises what PlaylistForm's validation needs and Mono's grid leaves out: RowsAdded and
    /// CellValueChanged of an edited new row once the row is added (Mono raises the latter before,
    /// while the cell still reads empty, then adds the row and moves on, with what was set on the
    /// new row before lost), and RowValidating/RowValidated when
    /// the current row is to change; a cancelled RowValidating keeps the current row.
    /// </summary>
    public class CDataGridView : AudioKonfigTool2.CDataGridView
    {
        private DataGridViewCellEventArgs _NewRowValueChanged;

        protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
        {
            if (IsMono && e.RowIndex >= 0 && e.RowIndex == NewRowIndex && IsCurrentCellInEditMode)
                _NewRowValueChanged = e;
            else
                base.OnCellValueChanged(e);
        }

        protected override bool SetCurrentCellAddressCore(int columnIndex, int rowIndex, bool setAnchorCellAddress, bool validateCurrentCell, bool throughMouseClick)
        {
            int Row = CurrentCellAddress.Y;
            if (IsMono && Row >= 0 && rowIndex >= 0 && rowIndex != Row)
            {
                EndEdit();
                if (_NewRowValueChanged != null && _NewRowValueChanged.RowIndex != NewRowIndex)
                {
                    DataGridViewCellEventArgs Changed = _NewRowValueChanged;
                    _NewRowValueChanged = null;
                    OnRowsAdded(new DataGridViewRowsAddedEventArgs(Changed.RowIndex, 1));
                    base.OnCellValueChanged(Changed);
                }
                DataGridViewCellCancelEventArgs Validating = new DataGridViewCellCancelEventArgs(CurrentCellAddress.X, Row);
                OnRowValidating(Validating);
                if (Validating.Cancel)
                    return false;
                OnRowValidated(new DataGridViewCellEventArgs(CurrentCellAddress.X, Row));
            }
            return base.SetCurrentCellAddressCore(columnIndex, rowIndex, setAnchorCellAddress, validateCurrentCell, throughMouseClick);
        }
    }
}
