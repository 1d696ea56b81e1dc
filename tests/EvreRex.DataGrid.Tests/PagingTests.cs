using System.Drawing;
using Xunit;

namespace EvreRex.DataGrid.Tests
{
	public class PagingTests
	{
		/// <summary>
		/// Ten rows, four a page: pages 0 to 2. The image cell shows red for state 0, blue for 1,
		/// nothing for null: rows 4 to 7 draw red, nothing, red, blue and rows 8 and 9 nothing,
		/// blue.
		/// </summary>
		private static DataGrid PagedGrid()
		{
			DataGrid grid = Grids.OrdersGrid(10);
			grid.PageManager.NumberOfRowsPerPage = 4;
			grid.PageManager.PagingEnabled = true;
			return grid;
		}

		private static int[] ImageColumn(Bitmap shot)
		{
			return new[] { shot.GetPixel(144, 9).ToArgb(), shot.GetPixel(144, 29).ToArgb(), shot.GetPixel(144, 49).ToArgb(), shot.GetPixel(144, 69).ToArgb() };
		}

		[Fact]
		public void APageDrawsItsOwnRowsAndRowStylesOnly()
		{
			using (DataGrid grid = PagedGrid())
			{
				for (int i = 0; i < 6; i++)
					grid.TableStyles[0].GridRowStyles.Add(new DataGridRowStyle { BackColor = i == 5 ? Color.Yellow : Color.Transparent });
				grid.PageManager.CurrentPage = 1;

				Bitmap shot = Grids.Render(grid);
				// Row 5 shows on the page's row 1 with its own row style.
				Assert.Equal(new[] { Color.Red.ToArgb(), Color.Yellow.ToArgb(), Color.Red.ToArgb(), Color.Blue.ToArgb() }, ImageColumn(shot));
				Assert.True(Grids.Same(Color.Gainsboro, shot.GetPixel(50, 90)));
				Assert.Equal("Item4", ((IGridCellSource)grid).GetCell(0, 0).ToString());
				Assert.Null(((IGridCellSource)grid).GetCell(4, 0));
			}
		}

		[Fact]
		public void ASelectionIsDrawnOnItsOwnPageOnly()
		{
			using (DataGrid grid = PagedGrid())
			{
				Color selection = grid.Cells.SelectedBackgroundColors.Color1;
				grid.SelectedRowIndex = 1;
				grid.SelectedColumnIndex = 0;
				Assert.True(Grids.Same(selection, Grids.Render(grid).GetPixel(57, 22)));

				grid.PageManager.CurrentPage = 1;
				Bitmap shot = Grids.Render(grid);
				Assert.True(Grids.Same(Color.White, shot.GetPixel(57, 22)));

				// The last row of page 0 selected: page 1 draws its column's text as usual.
				grid.SelectedRowIndex = 3;
				shot = Grids.Render(grid);
				for (int row = 0; row < 4; row++)
					Assert.True(Grids.Ink(shot, Grids.Cell(row, 0)) > 5);

				// Row 5 is page 1's row 1, and shows again when its page comes back.
				grid.SelectedRowIndex = 5;
				Assert.True(Grids.Same(selection, Grids.Render(grid).GetPixel(57, 22)));
				grid.PageManager.CurrentPage = 0;
				Assert.True(Grids.Same(Color.White, Grids.Render(grid).GetPixel(57, 22)));
				grid.PageManager.CurrentPage = 1;
				Assert.True(Grids.Same(selection, Grids.Render(grid).GetPixel(57, 22)));
			}
		}

		[Fact]
		public void UpdatePagerBringsACurrentPagePastTheLastBack()
		{
			using (DataGrid grid = PagedGrid())
			{
				grid.PageManager.CurrentPage = 9;
				Grids.Render(grid).Dispose();
				Assert.Equal(3, grid.PageManager.NumberOfPages);
				Assert.Equal(2, grid.PageManager.CurrentPage);
				Assert.Equal(new[] { Color.White.ToArgb(), Color.Blue.ToArgb(), Color.Gainsboro.ToArgb(), Color.Gainsboro.ToArgb() }, ImageColumn(Grids.Render(grid)));
			}
		}
	}
}
