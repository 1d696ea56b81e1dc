using System;

namespace EvreRex.DataGrid
{
	/// <summary>
	/// Carries the cell that an event is about.
	/// </summary>
	public class DataGridCellEventArgs : EventArgs
	{
		public DataGridCellEventArgs(DataGridCell cell)
		{
			Cell = cell;
		}

		public DataGridCell Cell { get; private set; }
	}
}
