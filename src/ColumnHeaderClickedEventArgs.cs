using System;

namespace EvreRex.DataGrid
{
	/// <summary>
	/// Arguments of ColumnHeaderClickedEventHandler. The column header that raises it is not part
	/// of this library, so it carries nothing yet.
	/// </summary>
	public class ColumnHeaderClickedEventArgs : EventArgs
	{
	}
}
