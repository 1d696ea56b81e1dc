namespace EvreRex.DataGrid
{
	/// <summary>
	/// Where painting starts: the first visible row and column, found by the line passes, with
	/// their size and their top-left position in the view.
	/// </summary>
	internal class GridCursor
	{
		internal class CursorState
		{
			private int rowIndex = -1;
			private int columnIndex = -1;

			internal int GetRowIndex() { return rowIndex; }
			internal void SetRowIndex(int value) { rowIndex = value; }
			internal int GetColumnIndex() { return columnIndex; }
			internal void SetColumnIndex(int value) { columnIndex = value; }
		}

		private CursorState state = new CursorState();
		private int columnX;
		private int columnWidth;
		private int rowY;
		private int rowHeight;

		internal CursorState GetState() { return state; }
		internal int GetColumnX() { return columnX; }
		internal void SetColumnX(int value) { columnX = value; }
		internal void SetColumnWidth(int value) { columnWidth = value; }
		internal int GetRowY() { return rowY; }
		internal void SetRowY(int value) { rowY = value; }
		internal void SetRowHeight(int value) { rowHeight = value; }
	}
}
