/*
 * Checks selection through taps and properties: which cell or row a tap selects, the order of
 * CellClick and RowClicked, where the selection colour is drawn, how the GatheringCellColors
 * callback sets each drawn cell's colours, and how the scroll bars appear and move to bring a
 * selected cell into view when the content outgrows the grid.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace EvreRex.DataGrid.Tests
{
	public class SelectionTests
	{
		[Fact]
		public void TapSelectsTheCellOrRowRaisesBothEventsAndDrawsTheSelection()
		{
			using (DataGrid grid = Grids.OrdersGrid(4))
			{
				List<string> events = new List<string>();
				grid.CellClick += (s, e) => events.Add("cell " + e.Cell.RowNumber + "," + e.Cell.ColumnNumber);
				grid.RowClicked += (s, e) => events.Add("row " + e.RowIndex);
				Color selection = grid.Cells.SelectedBackgroundColors.Color1;

				// x 100 lies in column 1 (60 to 129) and y 50 in row 2 (40 to 58); CellClick is
				// raised before RowClicked.
				Grids.Tap(grid, 100, 50);
				Assert.Equal(new[] { "cell 2,1", "row 2" }, events);
				Assert.Equal(2, grid.SelectedRowIndex);
				Assert.Equal(1, grid.SelectedColumnIndex);
				Bitmap shot = Grids.Render(grid);
				// Only the tapped cell takes the selection colour; its neighbour in column 0 stays
				// white.
				Assert.True(Grids.Same(selection, shot.GetPixel(126, 42)));
				Assert.True(Grids.Same(Color.White, shot.GetPixel(57, 42)));

				// In whole-row mode the column index is -1, every column of row 0 is drawn
				// selected, and the cell selected before is cleared.
				grid.ActionOnCellClick = ActionsOnCellClick.SelectWholeRow;
				Grids.Tap(grid, 10, 10);
				Assert.Equal(0, grid.SelectedRowIndex);
				Assert.Equal(-1, grid.SelectedColumnIndex);
				shot = Grids.Render(grid);
				Assert.True(Grids.Same(selection, shot.GetPixel(57, 2)) && Grids.Same(selection, shot.GetPixel(157, 2)));
				Assert.True(Grids.Same(Color.White, shot.GetPixel(126, 42)));

				events.Clear();
				// Taps right of the last column, or below the four rows that end at y 79, hit no
				// cell: they raise no events and leave the selection as it was.
				Grids.Tap(grid, 200, 10);
				Grids.Tap(grid, 10, 150);
				Assert.Empty(events);
				Assert.Equal(0, grid.SelectedRowIndex);
			}
		}

		[Fact]
		public void GatheringCellColorsGivesEachDrawnCellItsColours()
		{
			using (DataGrid grid = Grids.OrdersGrid(3))
			{
				grid.SelectedRowIndex = 1;
				grid.SelectedColumnIndex = 0;
				List<string> selected = new List<string>();
				// The callback runs for each drawn cell and gets isSelected true only for the
				// selected cell 1,0; its colours win, so the Amount column turns lime and the text
				// turns red.
				grid.Cells.GatheringCellColors = delegate (DataGridCell cell, bool isSelected, DataGridColumn column, out Color fore, out Color back)
				{
					if (isSelected)
						selected.Add(cell.RowNumber + "," + cell.ColumnNumber);
					fore = Color.Red;
					back = column.MappingName == "Amount" ? Color.Lime : Color.Transparent;
				};

				Bitmap shot = Grids.Render(grid);
				Assert.Equal(new[] { "1,0" }, selected);
				Assert.True(Grids.Same(Color.Lime, shot.GetPixel(126, 2)));
				Rectangle text = Grids.Cell(0, 0);
				int red = 0;
				for (int x = text.Left; x < text.Right; x++)
					for (int y = text.Top; y < text.Bottom; y++)
						if (shot.GetPixel(x, y).R > 150 && shot.GetPixel(x, y).G < 100)
							red++;
				Assert.True(red > 5);
			}
		}

		[Fact]
		public void ContentLargerThanTheViewScrollsAndASelectionIsScrolledIntoView()
		{
			// The content is 160 wide and 200 high.
			using (DataGrid grid = Grids.OrdersGrid(10))
			{
				// At 120 × 100 both scroll bars show and the view is what they leave; each bar's
				// last reachable Value, Maximum - LargeChange + 1, equals the content size less
				// the view size.
				grid.Size = new Size(120, 100);
				HScrollBar horizontal = grid.Controls.OfType<HScrollBar>().Single();
				VScrollBar vertical = grid.Controls.OfType<VScrollBar>().Single();
				Rectangle view = grid.Cells.GetBounds();
				Assert.Equal(new Rectangle(0, 0, 120 - vertical.Width, 100 - horizontal.Height), view);
				Assert.Equal(160 - view.Width, horizontal.Maximum - horizontal.LargeChange + 1);
				Assert.Equal(200 - view.Height, vertical.Maximum - vertical.LargeChange + 1);

				// Row 8, column 2 ends at x 159 and y 179 unscrolled.
				grid.SelectedRowIndex = 8;
				grid.SelectedColumnIndex = 2;
				// Selecting scrolls just far enough for the cell's far edge to meet the view's
				// edge, so the selection shows at the view's bottom-right corner.
				Assert.Equal(159 - view.Width, horizontal.Value);
				Assert.Equal(179 - view.Height, vertical.Value);
				Bitmap shot = Grids.Render(grid);
				Assert.True(Grids.Same(grid.Cells.SelectedBackgroundColors.Color1, shot.GetPixel(view.Right - 3, view.Bottom - 3)));

				// Once the content fits, the view takes the whole grid and both scroll positions
				// return to 0.
				grid.Size = new Size(300, 300);
				Assert.Equal(new Rectangle(0, 0, 300, 300), grid.Cells.GetBounds());
				Assert.Equal(Point.Empty, new Point(horizontal.Value, vertical.Value));
			}
		}
	}
}
