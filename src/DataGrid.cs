using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using EvreRex.Common.Drawing;

namespace EvreRex.DataGrid
{
	/// <summary>
	/// A grid control that shows a DataTable through the table style whose MappingName is the
	/// table's name. One UIControlCells draws the cells over the client area.
	/// </summary>
	public class DataGrid : Control, RowStyleSource, IGridCellSource
	{
		/// <summary>
		/// The default colour of the grid lines.
		/// </summary>
		public static Color FANCY_LINES_COLOR = Color.FromArgb(164, 185, 212);

		private GridTableStylesCollection _TableStyles = new GridTableStylesCollection();
		private PageManager _PageManager = new PageManager();
		private UIControlCells _Cells;
		private DataTable _DataSource;
		private List<DataGridRow> _Rows = new List<DataGridRow>();
		private DataGridRowStyle _DefaultRowStyle = new DataGridRowStyle();
		private int _SelectedRowIndex = -1;
		private int _SelectedColumnIndex = -1;

		public DataGrid()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			_Cells = new UIControlCells(this, this, new DrawingHelper(), this);
			_Cells.PropertyChanged += new PropertyChangedEventHandler(Cells_PropertyChanged);
			_TableStyles.PropertyChanged += new PropertyChangedEventHandler(TableStyles_PropertyChanged);
		}

		#region Properties

		public GridTableStylesCollection TableStyles
		{
			get { return _TableStyles; }
		}

		/// <summary>
		/// The area that draws the cells; its colours and GatheringCellColors are set here.
		/// </summary>
		public UIControlCells Cells
		{
			get { return _Cells; }
		}

		public PageManager PageManager
		{
			get { return _PageManager; }
		}

		public DataTable DataSource
		{
			get { return _DataSource; }
			set
			{
				if (_DataSource != value)
				{
					_DataSource = value;
					Bind();
				}
			}
		}

		/// <summary>
		/// The table style whose MappingName is the bound table's TableName, or null.
		/// </summary>
		public DataGridTableStyle CurrentTableStyle
		{
			get
			{
				if (_DataSource != null)
				{
					foreach (DataGridTableStyle oStyle in _TableStyles)
					{
						if (oStyle.MappingName == _DataSource.TableName)
							return oStyle;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Index of the selected row in the bound table, -1 for none.
		/// </summary>
		public int SelectedRowIndex
		{
			get { return _SelectedRowIndex; }
			set { _SelectedRowIndex = value; HandSelectionToCells(); }
		}

		/// <summary>
		/// Index of the selected column in the table style, -1 for none.
		/// </summary>
		public int SelectedColumnIndex
		{
			get { return _SelectedColumnIndex; }
			set { _SelectedColumnIndex = value; HandSelectionToCells(); }
		}

		#endregion

		#region Binding

		/// <summary>
		/// Builds one DataGridRow per row of the table, with one cell per column style read by the
		/// column's MappingName. The old rows are cleared first.
		/// </summary>
		private void Bind()
		{
			foreach (DataGridRow oRow in _Rows)
				oRow.Clear();
			_Rows.Clear();

			DataGridTableStyle oStyle = CurrentTableStyle;
			if (oStyle != null)
			{
				for (int i = 0; i < _DataSource.Rows.Count; i++)
				{
					DataGridRow oRow = new DataGridRow();
					for (int j = 0; j < oStyle.GridColumnStyles.Count; j++)
						oRow.CellsInRow.Add(CreateCell(_DataSource.Rows[i], i, j, oStyle.GridColumnStyles[j]));
					_Rows.Add(oRow);
				}
			}
			Invalidate();
		}

		/// <summary>
		/// A field that is null, or a column style whose MappingName names no column of the table,
		/// gives an image cell the column's DefaultValue.
		/// </summary>
		private static DataGridCell CreateCell(DataRow oDataRow, int nRow, int nColumn, DataGridColumn oColumn)
		{
			object oValue = oDataRow.Table.Columns.Contains(oColumn.MappingName) ? oDataRow[oColumn.MappingName] : DBNull.Value;
			DataGridImageColumn oImageColumn = oColumn as DataGridImageColumn;
			if (oImageColumn != null)
			{
				DataGridImageCell oImageCell = new DataGridImageCell(nRow, nColumn);
				if (oValue == DBNull.Value)
					oImageCell.SetIntValue(oImageColumn.GetDefaultValue());
				else
					oImageCell.SetValue(oValue);
				return oImageCell;
			}
			DataGridTextCell oTextCell = new DataGridTextCell(nRow, nColumn);
			oTextCell.SetValue(oValue);
			return oTextCell;
		}

		/// <summary>
		/// Changes that add, remove or remap table or column styles rebuild the rows; any other
		/// change repaints.
		/// </summary>
		private void TableStyles_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Count" || e.PropertyName.EndsWith("MappingName") || e.PropertyName.EndsWith("GridColumnStylesCollection"))
				Bind();
			else
				Invalidate();
		}

		private void Cells_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			Invalidate();
		}

		#endregion

		#region IGridCellSource and RowStyleSource

		int IGridCellSource.RowCount()
		{
			return _Rows.Count;
		}

		int IGridCellSource.ColumnCount()
		{
			return _Rows.Count > 0 ? _Rows[0].CellsInRow.Count : 0;
		}

		int IGridCellSource.GetColumnWidth(int columnIndex)
		{
			DataGridColumn oColumn = CurrentTableStyle == null ? null : CurrentTableStyle.GridColumnStyles[columnIndex];
			return oColumn == null ? 0 : oColumn.Width;
		}

		DataGridCell IGridCellSource.GetCell(int rowIndex, int columnIndex)
		{
			if (rowIndex < 0 || rowIndex >= _Rows.Count || columnIndex < 0 || columnIndex >= _Rows[rowIndex].CellsInRow.Count)
				return null;
			return _Rows[rowIndex].CellsInRow[columnIndex];
		}

		DataGridRowStyle RowStyleSource.GetRowStyle(int rowIndex)
		{
			DataGridRowStyle oRowStyle = CurrentTableStyle == null ? null : CurrentTableStyle.GridRowStyles[rowIndex];
			return oRowStyle ?? _DefaultRowStyle;
		}

		/// <summary>
		/// Transparent means the row style leaves that colour unset.
		/// </summary>
		void RowStyleSource.GetRowColors(int rowIndex, ref Color foreColor, ref Color backColor)
		{
			DataGridRowStyle oRowStyle = ((RowStyleSource)this).GetRowStyle(rowIndex);
			foreColor = oRowStyle.ForeColor;
			backColor = oRowStyle.BackColor;
		}

		#endregion

		#region Selection, paging and painting

		private void HandSelectionToCells()
		{
			_Cells.SetSelectedRow(_SelectedRowIndex);
			_Cells.SetSelectedColumn(_SelectedColumnIndex);
			Invalidate();
		}

		internal void UpdatePager()
		{
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			_Cells.SetBounds(ClientRectangle);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (_Cells.Visible)
				_Cells.DrawContent(e.Graphics, Point.Empty);
		}

		#endregion

		/// <summary>
		/// Releases the table styles, the rows and the cells area.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_TableStyles.PropertyChanged -= new PropertyChangedEventHandler(TableStyles_PropertyChanged);
				_TableStyles.Dispose();
				foreach (DataGridRow oRow in _Rows)
					oRow.Dispose();
				_Rows.Clear();
				_Cells.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
