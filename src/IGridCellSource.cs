/*
 * Internal contract that exposes a grid's row and column counts, its column widths and its cells
 * by index.
 */
using EvreRex.Common.TextRenderer;

internal interface IGridCellSource {
  int RowCount();
  int ColumnCount();
  int GetColumnWidth(int columnIndex);
  EvreRex.DataGrid.DataGridCell GetCell(int rowIndex, int columnIndex);
}
