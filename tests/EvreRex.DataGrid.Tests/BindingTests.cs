/*
 * Checks how the grid binds a table: what the drawn bitmap shows at known pixels of the Orders
 * layout, how the cell source follows changes to a column's or the table style's mapping name, how
 * image cells read their values, and how text cells apply a format.
 */
using System;
using System.Drawing;
using EvreRex.DataGrid;
using Xunit;

namespace EvreRex.DataGrid.Tests
{
	public class BindingTests
	{
		[Fact]
		public void BoundTableIsDrawnWithLinesRowColoursImagesAndTheGreyStrip()
		{
			using (DataGrid grid = Grids.OrdersGrid(6))
			{
				grid.TableStyles[0].GridRowStyles.Add(new DataGridRowStyle());
				grid.TableStyles[0].GridRowStyles.Add(new DataGridRowStyle { BackColor = Color.Yellow });
				Bitmap shot = Grids.Render(grid);

				// Text in every row, also past the number of columns.
				for (int row = 0; row < 6; row++)
					Assert.True(Grids.Ink(shot, Grids.Cell(row, 0)) > 5, "text in row " + row);
				// x 59 is the line after the 60-wide Item column, and y 119 is the line under row
				// 5, at 20 × 5 + 19.
				Assert.True(Grids.Same(DataGrid.FANCY_LINES_COLOR, shot.GetPixel(59, 10)));
				Assert.True(Grids.Same(DataGrid.FANCY_LINES_COLOR, shot.GetPixel(30, 119)));
				// x 131, in the image column, shows the row background: row 1 takes the second,
				// yellow row style, and row 2 at y 41 draws white.
				Assert.True(Grids.Same(Color.Yellow, shot.GetPixel(131, 21)));
				Assert.True(Grids.Same(Color.White, shot.GetPixel(131, 41)));
				// State 0 draws the first image, 1 the second, null the default -1: nothing.
				Assert.True(Grids.Same(Color.Red, shot.GetPixel(144, 9)));
				Assert.True(Grids.Same(Color.Blue, shot.GetPixel(144, 29)));
				Assert.True(Grids.Same(Color.White, shot.GetPixel(144, 49)));
				// x 200 lies right of the last column line at 159, and y 150 lies below the six
				// rows, which end at y 119, so both points fall on the grey strip.
				Assert.True(Grids.Same(Color.Gainsboro, shot.GetPixel(200, 50)));
				Assert.True(Grids.Same(Color.Gainsboro, shot.GetPixel(50, 150)));
			}
		}

		[Fact]
		public void RowsAreRebuiltFromTheMappingNamesAndStylesChosenByTableName()
		{
			using (DataGrid grid = Grids.OrdersGrid(4))
			{
				IGridCellSource source = grid;
				Assert.Equal(4, source.RowCount());
				Assert.Equal(3, source.ColumnCount());
				// Row 3 of four, column 0, maps to Item; indices past the 4 rows or the 3 column
				// styles give null, not an error.
				Assert.Equal("Item3", source.GetCell(3, 0).ToString());
				Assert.Null(source.GetCell(4, 0));
				Assert.Null(source.GetCell(0, 3));

				// Remapping column 0 to Amount rebuilds the cells: row 3 now holds 3 × 1000.5 =
				// 3001.5, shown plain because this column has no format.
				grid.TableStyles[0].GridColumnStyles[0].MappingName = "Amount";
				Assert.Equal("3001.5", source.GetCell(3, 0).ToString());

				// Once no table style's MappingName matches the table name Orders, no style is
				// current and the source has no rows.
				grid.TableStyles[0].MappingName = "Other";
				Assert.Null(grid.CurrentTableStyle);
				Assert.Equal(0, source.RowCount());
			}
		}

		[Fact]
		public void ImageCellsTakeIntsAndNumericStringsAndRejectOthers()
		{
			DataGridImageCell cell = new DataGridImageCell();
			// A numeric string is parsed to the int 2, while a non-numeric string or null throws
			// ArgumentException.
			cell.SetValue("2");
			Assert.Equal(2, cell.Value);
			cell.SetValue(5);
			Assert.Equal(5, cell.Value);
			Assert.Throws<ArgumentException>(() => cell.SetValue("two"));
			Assert.Throws<ArgumentException>(() => cell.SetValue(null));

			System.Data.DataTable table = new System.Data.DataTable("Orders");
			table.Columns.Add("State", typeof(string));
			// Binding fails as soon as Grid sets DataSource, because the State value bad cannot
			// become an image index.
			table.Rows.Add("bad");
			Assert.Throws<ArgumentException>(() => Grids.Grid(table, new DataGridImageColumn { MappingName = "State" }));
		}

		[Fact]
		public void AnEmptyFormatGivesThePlainValue()
		{
			DataGridTextCell cell = new DataGridTextCell();
			cell.SetValue(3.14159);
			// An empty format falls back to the value's own ToString; a composite format is
			// applied with the given provider, so N2 rounds to 3.14; the duplicate keeps the
			// value.
			Assert.Equal(3.14159.ToString(), cell.ToString("", null));
			Assert.Equal("3.14", cell.ToString("{0:N2}", System.Globalization.CultureInfo.InvariantCulture));
			Assert.Equal(cell.ToString(), cell.Duplicate().ToString());
		}
	}
}
