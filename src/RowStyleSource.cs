using System.Drawing;

namespace EvreRex.DataGrid
{
	/// <summary>
	/// Supplies the style and colours of each row; indices are positions within the source's
	/// RowCount.
	/// </summary>
	internal interface RowStyleSource
	{
		DataGridRowStyle GetRowStyle(int rowIndex);
		void GetRowColors(int rowIndex, ref Color foreColor, ref Color backColor);
	}
}
