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
		public static readonly Color FANCY_LINES_COLOR = Color.FromArgb(164, 185, 212);

		private GridTableStylesCollection _TableStyles = new GridTableStylesCollection();
		private PageManager _PageManager = new PageManager();
		private UIControlCells _Cells;
		private DataTable _DataSource;
		private List<DataGridRow> _Rows = new List<DataGridRow>();
		private DataGridRowStyle _DefaultRowStyle = new DataGridRowStyle();
		private int _SelectedRowIndex = -1;
		private int _SelectedColumnIndex = -1;
		private ActionsOnCellClick _ActionOnCellClick = ActionsOnCellClick.SelectCell;
		private ColumnResizing _ColumnResizing = ColumnResizing.Fixed;
		private DataGridComboBoxColumn _EditColumn;
		private DataGridCell _EditCell;
		private HScrollBar _HScrollBar = new HScrollBar();
		private VScrollBar _VScrollBar = new VScrollBar();

		public DataGrid()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			_Cells = new UIControlCells(this, this, new DrawingHelper(), this);
			_Cells.PropertyChanged += new PropertyChangedEventHandler(Cells_PropertyChanged);
			_TableStyles.PropertyChanged += new PropertyChangedEventHandler(TableStyles_PropertyChanged);
			_TableStyles.EditControlCreated += new EditControlCreatedEventHandler(TableStyles_EditControlCreated);
			_PageManager.PropertyChanged += new PropertyChangedEventHandler(PageManager_PropertyChanged);
			_HScrollBar.ValueChanged += new EventHandler(ScrollBar_ValueChanged);
			_VScrollBar.ValueChanged += new EventHandler(ScrollBar_ValueChanged);
			Controls.Add(_HScrollBar);
			Controls.Add(_VScrollBar);
		}

		#region Events

		/// <summary>
		/// Raised when a tap lands on a cell, with that cell.
		/// </summary>
		public event DataGridCellEventHandler CellClick;

		/// <summary>
		/// Raised after CellClick, with the index of the tapped row in the bound table.
		/// </summary>
		public event RowClickedEventHandler RowClicked;

		/// <summary>
		/// Hands the host each DataGridComboBoxColumn's EditComboBox, with its column, to fill.
		/// </summary>
		public event EditControlCreatedEventHandler EditControlCreated;

		protected virtual void OnEditControlCreated(EditContolCreatedEventArgs e)
		{
			if (EditControlCreated != null)
				EditControlCreated(this, e);
		}

		private void TableStyles_EditControlCreated(object sender, EditContolCreatedEventArgs e)
		{
			OnEditControlCreated(e);
		}

		protected virtual void OnCellClick(DataGridCellEventArgs e)
		{
			if (CellClick != null)
				CellClick(this, e);
		}

		protected virtual void OnRowClicked(RowClickedEventArgs e)
		{
			if (RowClicked != null)
				RowClicked(this, e);
		}

		#endregion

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

		/// <summary>
		/// Whether a tap selects the tapped cell or its whole row.
		/// </summary>
		public ActionsOnCellClick ActionOnCellClick
		{
			get { return _ActionOnCellClick; }
			set { _ActionOnCellClick = value; }
		}

		/// <summary>
		/// Automatic widens the columns to fit their content after each binding; columns are
		/// never narrowed. Fixed keeps the widths set.
		/// </summary>
		public ColumnResizing ColumnResizing
		{
			get { return _ColumnResizing; }
			set
			{
				_ColumnResizing = value;
				FitColumnsToContent();
			}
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
			FitColumnsToContent();
			LayoutCells();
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

		private void FitColumnsToContent()
		{
			DataGridTableStyle oStyle = CurrentTableStyle;
			if (_ColumnResizing != ColumnResizing.Automatic || oStyle == null)
				return;
			using (Graphics gr = CreateGraphics())
			{
				for (int i = 0; i < _Rows.Count; i++)
				{
					foreach (DataGridCell oCell in _Rows[i].CellsInRow)
						oCell.FitColumnWidthToContent(gr, oStyle.GridColumnStyles[oCell.ColumnNumber], RowStyleAt(i).Height);
				}
			}
		}

		/// <summary>
		/// Changes that add, remove or remap table or column styles rebuild the rows; any other
		/// change, such as a width or a row style, lays the view out again and repaints.
		/// </summary>
		private void TableStyles_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Count" || e.PropertyName.EndsWith("MappingName") || e.PropertyName.EndsWith("GridColumnStylesCollection"))
				Bind();
			else
				LayoutCells();
		}

		private void Cells_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			Invalidate();
		}

		#endregion

		#region IGridCellSource and RowStyleSource

		/// <summary>
		/// With paging on, the source gives the rows of the current page only: its row i is row
		/// FirstRowOnPage + i of the table.
		/// </summary>
		private int FirstRowOnPage
		{
			get { return _PageManager.PagingEnabled ? _PageManager.CurrentPage * _PageManager.NumberOfRowsPerPage : 0; }
		}

		private int RowsOnPage
		{
			get { return _PageManager.PagingEnabled ? Math.Max(0, Math.Min(_PageManager.NumberOfRowsPerPage, _Rows.Count - FirstRowOnPage)) : _Rows.Count; }
		}

		int IGridCellSource.RowCount()
		{
			return RowsOnPage;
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
			if (rowIndex < 0 || rowIndex >= RowsOnPage || columnIndex < 0 || columnIndex >= _Rows[FirstRowOnPage + rowIndex].CellsInRow.Count)
				return null;
			return _Rows[FirstRowOnPage + rowIndex].CellsInRow[columnIndex];
		}

		DataGridRowStyle RowStyleSource.GetRowStyle(int rowIndex)
		{
			return RowStyleAt(FirstRowOnPage + rowIndex);
		}

		/// <summary>
		/// The style of row nRow of the table: the current table style's, else the default one.
		/// </summary>
		private DataGridRowStyle RowStyleAt(int nRow)
		{
			DataGridRowStyle oRowStyle = CurrentTableStyle == null ? null : CurrentTableStyle.GridRowStyles[nRow];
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

		#region Selection, scrolling, paging and painting

		/// <summary>
		/// A tap on a cell selects it, or its row under SelectWholeRow, and raises CellClick and
		/// RowClicked; on a combo column's cell it then opens the column's EditComboBox. A tap
		/// past the last column or row changes nothing.
		/// </summary>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			CloseEditor();
			Rectangle rcCell;
			DataGridCell oCell = _Cells.GetCellAt(e.X, e.Y, out rcCell, ScrollLocation);
			if (oCell == null)
				return;

			_SelectedRowIndex = oCell.RowNumber;
			_SelectedColumnIndex = _ActionOnCellClick == ActionsOnCellClick.SelectWholeRow ? -1 : oCell.ColumnNumber;
			HandSelectionToCells();
			OnCellClick(new DataGridCellEventArgs(oCell));
			OnRowClicked(new RowClickedEventArgs(oCell.RowNumber));

			DataGridComboBoxColumn oComboColumn = CurrentTableStyle.GridColumnStyles[oCell.ColumnNumber] as DataGridComboBoxColumn;
			if (oComboColumn != null)
				OpenEditor(oComboColumn, oCell, rcCell);
		}

		/// <summary>
		/// Shows the column's EditComboBox over the cell with the cell's text and opens its list.
		/// </summary>
		private void OpenEditor(DataGridComboBoxColumn oColumn, DataGridCell oCell, Rectangle rcCell)
		{
			ComboBox oComboBox = oColumn.EditComboBox;
			_EditColumn = oColumn;
			_EditCell = oCell;
			oComboBox.SelectionChangeCommitted -= new EventHandler(EditComboBox_SelectionChangeCommitted);
			oComboBox.SelectionChangeCommitted += new EventHandler(EditComboBox_SelectionChangeCommitted);
			if (oComboBox.Parent != this)
				Controls.Add(oComboBox);
			oComboBox.Bounds = rcCell;
			oComboBox.Text = oCell.ToString();
			oComboBox.Visible = true;
			oComboBox.BringToFront();
			oComboBox.Focus();
			oComboBox.DroppedDown = true;
		}

		/// <summary>
		/// A pick sets the cell and the bound row's field, closes the combo and repaints.
		/// </summary>
		private void EditComboBox_SelectionChangeCommitted(object sender, EventArgs e)
		{
			object oValue = ((ComboBox)sender).SelectedItem;
			_EditCell.SetValue(oValue);
			_DataSource.Rows[_EditCell.RowNumber][_EditColumn.MappingName] = oValue;
			CloseEditor();
			Invalidate();
		}

		private void CloseEditor()
		{
			if (_EditColumn != null && _EditColumn.EditComboBox != null)
				_EditColumn.EditComboBox.Visible = false;
			_EditColumn = null;
			_EditCell = null;
		}

		/// <summary>
		/// Gives the cells area the selection, with the row counted on the current page, and
		/// scrolls it into view. A selected row on another page leaves the cells area nothing
		/// selected.
		/// </summary>
		private void HandSelectionToCells()
		{
			int nRowOnPage = _SelectedRowIndex - FirstRowOnPage;
			bool bOnPage = _SelectedRowIndex == -1 || (nRowOnPage >= 0 && nRowOnPage < RowsOnPage);
			_Cells.SetSelectedRow(bOnPage && _SelectedRowIndex != -1 ? nRowOnPage : -1);
			_Cells.SetSelectedColumn(bOnPage ? _SelectedColumnIndex : -1);
			Point ptScroll = _Cells.GetScrollOffsetForSelection(ScrollLocation);
			_HScrollBar.Value = Math.Max(0, Math.Min(ptScroll.X, _HScrollBar.Maximum - _HScrollBar.LargeChange + 1));
			_VScrollBar.Value = Math.Max(0, Math.Min(ptScroll.Y, _VScrollBar.Maximum - _VScrollBar.LargeChange + 1));
			Invalidate();
		}

		/// <summary>
		/// How far the content is scrolled: the location handed to the cells area.
		/// </summary>
		private Point ScrollLocation
		{
			get { return new Point(_HScrollBar.Value, _VScrollBar.Value); }
		}

		/// <summary>
		/// Shows a scroll bar in each direction the content is larger than the view in, with the
		/// range from ComputeScrollSize, gives the cells area the rest of the client area, and
		/// repaints. A bar takes room from the view, so the other bar may be needed in turn.
		/// </summary>
		private void LayoutCells()
		{
			Rectangle rcClient = ClientRectangle;
			Size szScroll = _Cells.ComputeScrollSize(rcClient, Size.Empty);
			for (int i = 0; i < 2; i++)
				szScroll = _Cells.ComputeScrollSize(rcClient, new Size(szScroll.Height > 0 ? _VScrollBar.Width : 0, szScroll.Width > 0 ? _HScrollBar.Height : 0));

			Rectangle rcCells = new Rectangle(0, 0,
				rcClient.Width - (szScroll.Height > 0 ? _VScrollBar.Width : 0),
				rcClient.Height - (szScroll.Width > 0 ? _HScrollBar.Height : 0));
			_HScrollBar.Visible = szScroll.Width > 0;
			_VScrollBar.Visible = szScroll.Height > 0;
			_HScrollBar.SetBounds(0, rcCells.Height, rcCells.Width, _HScrollBar.Height);
			_VScrollBar.SetBounds(rcCells.Width, 0, _VScrollBar.Width, rcCells.Height);
			SetScrollRange(_HScrollBar, szScroll.Width, rcCells.Width);
			SetScrollRange(_VScrollBar, szScroll.Height, rcCells.Height);
			_Cells.SetBounds(rcCells);
			Invalidate();
		}

		/// <summary>
		/// The bar's value runs from 0 to range, with a page the size of the view.
		/// </summary>
		private static void SetScrollRange(ScrollBar bar, int range, int page)
		{
			page = Math.Max(1, page);
			bar.Value = Math.Min(bar.Value, range);
			bar.Maximum = range + page - 1;
			bar.LargeChange = page;
		}

		private void ScrollBar_ValueChanged(object sender, EventArgs e)
		{
			CloseEditor();
			Invalidate();
		}

		/// <summary>
		/// Keeps the PageManager in step with the rows: the number of pages they fill, and the
		/// current page within them.
		/// </summary>
		internal void UpdatePager()
		{
			int nRowsPerPage = _PageManager.NumberOfRowsPerPage;
			_PageManager.NumberOfPages = Math.Max(1, (_Rows.Count + nRowsPerPage - 1) / nRowsPerPage);
			_PageManager.CurrentPage = Math.Max(0, Math.Min(_PageManager.CurrentPage, _PageManager.NumberOfPages - 1));
		}

		/// <summary>
		/// Another page shows other rows: the selection is handed on again and the view laid out
		/// and repainted.
		/// </summary>
		private void PageManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			CloseEditor();
			LayoutCells();
			HandSelectionToCells();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			LayoutCells();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (_Cells.Visible)
				_Cells.DrawContent(e.Graphics, ScrollLocation);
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
