/*
 * Checks editing through a combo box column and automatic column sizing: the grid announces the
 * combo edit control when a table is bound, a tap opens the combo over the tapped cell with that
 * cell's text, a committed pick writes back to the cell and the table, and automatic resizing
 * widens columns to fit their content.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using EvreRex.Common.Layout;
using Xunit;

namespace EvreRex.DataGrid.Tests
{
	public class EditingAndSizingTests
	{
		[Fact]
		public void TheHostFillsTheComboAndATapThenAPickSetTheCellAndTheRow()
		{
			DataTable table = new DataTable("Orders");
			table.Columns.Add("Size", typeof(string));
			table.Rows.Add("Small");
			table.Rows.Add("Large");
			DataGridComboBoxColumn column = new DataGridComboBoxColumn { MappingName = "Size", Width = 80 };
			DataGridTableStyle style = new DataGridTableStyle { MappingName = "Orders" };
			style.GridColumnStyles.Add(column);

			using (DataGrid grid = new DataGrid { Size = new Size(200, 100) })
			{
				List<EditContolCreatedEventArgs> created = new List<EditContolCreatedEventArgs>();
				grid.EditControlCreated += (s, e) =>
				{
					created.Add(e);
					((ComboBox)e.EditControl).Items.AddRange(new object[] { "Small", "Large" });
				};
				grid.TableStyles.Add(style);
				grid.DataSource = table;
				// Binding the table raises EditControlCreated once for the one combo column,
				// handing over the column and its EditComboBox.
				Assert.Single(created);
				Assert.Same(column, created[0].Column);
				Assert.Same(column.EditComboBox, created[0].EditControl);

				// y 30 falls in row 1, which spans y 20 to 38, and x 10 falls in column 0; the
				// combo is placed 79 wide, the 80-wide column less its line, and shows row 1's
				// value.
				Grids.Tap(grid, 10, 30);
				ComboBox combo = column.EditComboBox;
				Assert.Same(grid, combo.Parent);
				// Over the cell; a ComboBox keeps the height its font gives it.
				Assert.Equal(new Rectangle(0, 20, 79, combo.Height), combo.Bounds);
				Assert.Equal("Large", combo.Text);

				// A pick, as Windows Forms reports one from the list.
				combo.SelectedIndex = 0;
				// OnSelectionChangeCommitted is invoked by reflection because setting
				// SelectedIndex in code does not raise SelectionChangeCommitted.
				typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
					.Invoke(combo, new object[] { EventArgs.Empty });
				// The pick reaches both the grid's cell and the bound DataTable row, and the combo
				// is hidden again.
				Assert.Equal("Small", ((IGridCellSource)grid).GetCell(1, 0).ToString());
				Assert.Equal("Small", table.Rows[1]["Size"]);
				Assert.False(combo.Visible);
			}
		}

		[Fact]
		public void AutomaticSizingWidensColumnsToTheirContentAndFixedKeepsThem()
		{
			using (DataGrid grid = Grids.Grid(Grids.Table(12),
				new DataGridTextColumn { MappingName = "Item", Width = 10 },
				new DataGridTextColumn { MappingName = "Amount", Width = 500 },
				new DataGridImageColumn { MappingName = "State", Width = 5, Margins = new Margins(2, 0, 3, 0), PngImageList = Grids.Images(Color.Red) }))
			{
				GridColumnStylesCollection columns = grid.TableStyles[0].GridColumnStyles;
				Assert.Equal(10, columns[0].Width);

				// Automatic sizing applies at once: column 0 grows to the measured width of Item10
				// plus 2, the 500-wide Amount column is not narrowed, and the image column becomes
				// its 16-pixel image plus its margins of 2 and 3.
				grid.ColumnResizing = ColumnResizing.Automatic;
				int longest;
				using (Graphics gr = grid.CreateGraphics())
				using (Font font = new Font("Tahoma", 8))
					longest = (int)Math.Ceiling(gr.MeasureString("Item10", font).Width);
				Assert.Equal(longest + 2, columns[0].Width);
				Assert.Equal(500, columns[1].Width);
				Assert.Equal(16 + 2 + 3, columns[2].Width);

				// Under Fixed sizing, a width set by hand survives rebinding to a new table.
				grid.ColumnResizing = ColumnResizing.Fixed;
				columns[0].Width = 10;
				grid.DataSource = Grids.Table(12);
				Assert.Equal(10, columns[0].Width);
			}
		}
	}
}
