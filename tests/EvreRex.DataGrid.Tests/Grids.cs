using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using EvreRex.Common;
using EvreRex.DataGrid;
using DataGrid = EvreRex.DataGrid.DataGrid;
using DataGridTableStyle = EvreRex.DataGrid.DataGridTableStyle;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace EvreRex.DataGrid.Tests
{
	/// <summary>
	/// Builds the grids the tests draw: a table "Orders" with Item, Amount and State (0, 1, or
	/// null every third row), bound through one table style.
	/// </summary>
	internal static class Grids
	{
		internal static DataTable Table(int rows)
		{
			DataTable table = new DataTable("Orders");
			table.Columns.Add("Item", typeof(string));
			table.Columns.Add("Amount", typeof(double));
			table.Columns.Add("State", typeof(int));
			for (int i = 0; i < rows; i++)
				table.Rows.Add("Item" + i, i * 1000.5, i % 3 == 2 ? (object)DBNull.Value : i % 2);
			return table;
		}

		internal static DataGrid Grid(DataTable table, params DataGridColumn[] columns)
		{
			DataGridTableStyle style = new DataGridTableStyle { MappingName = table.TableName };
			foreach (DataGridColumn column in columns)
				style.GridColumnStyles.Add(column);
			DataGrid grid = new DataGrid { Size = new Size(250, 200) };
			grid.TableStyles.Add(style);
			grid.DataSource = table;
			return grid;
		}

		/// <summary>
		/// Text 60 wide, amount 70 wide, images 30 wide: the column lines fall at x 59, 129 and
		/// 159, and row i spans y 20 i to 20 i + 18 with its line at 20 i + 19.
		/// </summary>
		internal static DataGrid OrdersGrid(int rows)
		{
			return Grid(Table(rows),
				new DataGridTextColumn { MappingName = "Item", Width = 60 },
				new DataGridTextColumn { MappingName = "Amount", Width = 70, ValueStringFormat = "{0:N2}" },
				new DataGridImageColumn { MappingName = "State", Width = 30, PngImageList = Images(Color.Red, Color.Blue) });
		}

		internal static PngImageList Images(params Color[] colors)
		{
			PngImageList list = new PngImageList();
			foreach (Color color in colors)
			{
				using (Bitmap bitmap = new Bitmap(16, 16))
				using (MemoryStream stream = new MemoryStream())
				{
					using (Graphics gr = Graphics.FromImage(bitmap))
						gr.Clear(color);
					bitmap.Save(stream, ImageFormat.Png);
					stream.Position = 0;
					list.Images.Add(new PngImage(stream));
				}
			}
			return list;
		}

		/// <summary>
		/// A tap at the point, as Windows Forms hands a mouse click to the grid.
		/// </summary>
		internal static void Tap(DataGrid grid, int x, int y)
		{
			typeof(Control).GetMethod("OnMouseClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
		}

		internal static Bitmap Render(Control control)
		{
			Bitmap bitmap = new Bitmap(control.Width, control.Height);
			control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
			return bitmap;
		}

		/// <summary>
		/// Number of pixels in the rectangle that are darker than mid grey: text.
		/// </summary>
		internal static int Ink(Bitmap bitmap, Rectangle area)
		{
			int count = 0;
			for (int x = area.Left; x < area.Right; x++)
				for (int y = area.Top; y < area.Bottom; y++)
					if (bitmap.GetPixel(x, y).GetBrightness() < 0.5f)
						count++;
			return count;
		}

		internal static Rectangle Cell(int row, int column)
		{
			int[] left = { 0, 60, 130, 160 };
			return new Rectangle(left[column], 20 * row, left[column + 1] - left[column] - 1, 19);
		}

		internal static bool Same(Color expected, Color actual)
		{
			return expected.ToArgb() == actual.ToArgb();
		}
	}
}
