/*
 * Checks how style changes are reported upward and what disposal releases: a change to a column, a
 * row style or a colour set reaches the TableStyles or Cells listener with its path prefixed, and
 * each change repaints the grid; styles replaced through an indexer stop reporting; disposing the
 * grid empties its collections and frees fonts and the cached image.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Xunit;

namespace EvreRex.DataGrid.Tests
{
	public class NotificationTests
	{
		[Fact]
		public void ChangesReachTheListenersWithPrefixedNamesAndRepaintTheGrid()
		{
			using (DataGrid grid = Grids.OrdersGrid(3))
			{
				// Reading Handle creates the window handle, so that invalidation raises
				// Invalidated and repaints can be counted.
				IntPtr handle = grid.Handle;
				List<string> names = new List<string>();
				int repaints = 0;
				grid.TableStyles.PropertyChanged += (s, e) => names.Add(e.PropertyName);
				grid.Cells.PropertyChanged += (s, e) => names.Add(e.PropertyName);
				grid.Invalidated += (s, e) => repaints++;

				grid.TableStyles[0].GridColumnStyles[0].Width = 99;
				grid.TableStyles[0].GridRowStyles.Add(new DataGridRowStyle());
				grid.TableStyles[0].GridRowStyles[0].BackColor = Color.Pink;
				grid.Cells.BackgroundColors.Color1 = Color.Azure;

				Assert.Equal(new[] {
					"GridColumnStyles.text.Width",
					"GridRowStyles.Insert",
					"GridRowStyles.EvreRex.DataGrid.DataGridRowStyle.BackColor",
					"BackgroundColors.Color1" }, names);
				// One repaint for each of the four changes.
				Assert.Equal(4, repaints);

				// A style replaced through an indexer stops reporting and the new one reports.
				names.Clear();
				// Each replacement below is followed by a change on the old item, which must add
				// nothing, and a change on the new item, which must be reported.
				DataGridRowStyle oldRowStyle = grid.TableStyles[0].GridRowStyles[0];
				grid.TableStyles[0].GridRowStyles[0] = new DataGridRowStyle();
				oldRowStyle.ForeColor = Color.Red;
				grid.TableStyles[0].GridRowStyles[0].ForeColor = Color.Red;
				DataGridColumn oldColumn = grid.TableStyles[0].GridColumnStyles[0];
				grid.TableStyles[0].GridColumnStyles[0] = new DataGridTextColumn { MappingName = "Item" };
				oldColumn.Width = 5;
				grid.TableStyles[0].GridColumnStyles[0].Width = 5;
				DataGridTableStyle oldStyle = grid.TableStyles[0];
				// Replacing the table style reports Count twice, and after that only the new
				// style's MappingName change is reported.
				grid.TableStyles[0] = new DataGridTableStyle { MappingName = "Orders" };
				oldStyle.MappingName = "Old";
				grid.TableStyles[0].MappingName = "Other";
				Assert.Equal(new[] {
					"GridRowStyles.Remove",
					"GridRowStyles.Insert",
					"GridRowStyles.EvreRex.DataGrid.DataGridRowStyle.ForeColor",
					"GridColumnStyles.GridColumnStylesCollection",
					"GridColumnStyles.GridColumnStylesCollection",
					"GridColumnStyles.text.Width",
					"Count", "Count", "MappingName" }, names);
			}
		}

		[Fact]
		public void DisposingTheGridReleasesStylesRowsAndCells()
		{
			DataGrid grid = Grids.OrdersGrid(3);
			DataGridTableStyle style = grid.TableStyles[0];
			DataGridTextColumn column = (DataGridTextColumn)style.GridColumnStyles[0];
			column.Font = new Font("Tahoma", 9);
			style.GridRowStyles.Add(new DataGridRowStyle());
			// Rendering once fills the cells' cached image, so that its release can be seen.
			Grids.Render(grid).Dispose();
			Assert.NotNull(grid.Cells.cachedImage);

			grid.Dispose();

			// Disposal reaches the column's Font, whose getter then throws
			// ObjectDisposedException.
			Assert.Throws<ObjectDisposedException>(() => column.Font);
			Assert.Empty(grid.TableStyles);
			Assert.Empty(style.GridColumnStyles);
			Assert.Empty(style.GridRowStyles);
			Assert.Equal(0, ((IGridCellSource)grid).RowCount());
			Assert.Null(grid.Cells.cachedImage);
		}
	}
}
