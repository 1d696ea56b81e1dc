using System.Drawing;

namespace EvreRex.DataGrid
{
	/// <summary>
	/// Base of the grid's cells: the cell's place in the grid and its value, which each cell type
	/// draws and measures in its own way.
	/// </summary>
	public abstract class DataGridCell
	{
		protected object m_Value;

		public DataGridCell()
		{
		}

		public DataGridCell(int aRowNumber, int aColumnNumber)
		{
			RowNumber = aRowNumber;
			ColumnNumber = aColumnNumber;
		}

		/// <summary>
		/// Index of the cell's row in the bound table.
		/// </summary>
		public int RowNumber { get; set; }

		/// <summary>
		/// Index of the cell's column in the table style's GridColumnStyles.
		/// </summary>
		public int ColumnNumber { get; set; }

		public virtual void SetValue(object oValue)
		{
			m_Value = oValue;
		}

		internal abstract DataGridCell Duplicate();

		protected internal abstract void Draw(Graphics gr, Rectangle aBounds, Color aForeColor, DataGridColumn aDataGridColumn);

		public abstract void FitColumnWidthToContent(Graphics gr, DataGridColumn column, int rowHeight);
	}
}
