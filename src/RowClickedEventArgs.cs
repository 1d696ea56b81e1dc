using System;

namespace EvreRex.DataGrid
{
	/// <summary>
	/// Carries the index, in the bound table, of the row that was tapped.
	/// </summary>
	public class RowClickedEventArgs : EventArgs
	{
		public RowClickedEventArgs(int rowIndex)
		{
			RowIndex = rowIndex;
		}

		public int RowIndex { get; private set; }
	}
}
