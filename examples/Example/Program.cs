/*
 * Builds a 30-row Orders table and shows it in a DataGrid on a form, with paging buttons along the
 * bottom. A table style whose MappingName equals the table's name turns each table column into a
 * text, image or combo column. Handlers fill the combo's list, page the rows, put the clicked row
 * in the title and colour negative amounts.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using EvreRex.Common;
using EvreRex.Common.Layout;
using EvreRex.DataGrid;
using DataGrid = EvreRex.DataGrid.DataGrid;
using DataGridTableStyle = EvreRex.DataGrid.DataGridTableStyle;
using DataGridCell = EvreRex.DataGrid.DataGridCell;

namespace Example
{
	/// <summary>
	/// A form with a DataGrid bound to a small table of orders.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main()
		{
			DataTable table = new DataTable("Orders");
			table.Columns.Add("Item", typeof(string));
			table.Columns.Add("Amount", typeof(double));
			table.Columns.Add("State", typeof(int));
			table.Columns.Add("Size", typeof(string));
			string[] items = { "Apples", "Pears", "Plums", "Cherries", "Grapes", "Lemons", "Limes", "Melons", "Peaches", "Figs", "Dates", "Kiwis" };
			// Row i is item i mod 12 numbered from 1, Amount (i - 3) * 1234.5678, State i mod 2,
			// and Small every third row; so i = 0 gives "Apples 1", -3703.7034, 0, "Small", and
			// only rows 0 to 2 are negative.
			for (int i = 0; i < 30; i++)
				table.Rows.Add(items[i % items.Length] + " " + (i + 1), (i - 3) * 1234.5678, i % 2, i % 3 == 0 ? "Small" : "Large");

			DataGridTableStyle style = new DataGridTableStyle();
			// CurrentTableStyle picks the style whose MappingName equals the DataTable's name, so
			// without this match Bind builds no rows.
			style.MappingName = "Orders";
			style.GridColumnStyles.Add(new DataGridTextColumn { MappingName = "Item", Width = 60, Margins = new Margins(3, 0, 3, 0) });
			style.GridColumnStyles.Add(new DataGridTextColumn { MappingName = "Amount", Width = 90, ValueStringFormat = "{0:N2}", Alignment = Alignment.MiddleRight, Margins = new Margins(3, 0, 3, 0) });
			PngImageList images = new PngImageList();
			images.Images.Add(DrawImage(Color.SeaGreen));
			images.Images.Add(DrawImage(Color.Firebrick));
			// The green image is added first, then the red; State only ever holds 0 or 1.
			style.GridColumnStyles.Add(new DataGridImageColumn { MappingName = "State", Width = 40, PngImageList = images });
			style.GridColumnStyles.Add(new DataGridComboBoxColumn { MappingName = "Size", Width = 80, Margins = new Margins(3, 0, 3, 0) });
			// Where the collection gives null for a row, RowStyleAt falls back to the grid's own
			// default row style.
			style.GridRowStyles.Add(new DataGridRowStyle());
			style.GridRowStyles.Add(new DataGridRowStyle { BackColor = Color.LightYellow });

			// The combo column's list is filled when the grid hands its EditComboBox over, and the
			// columns widen to their content.
			DataGrid grid = new DataGrid { Dock = DockStyle.Fill, ColumnResizing = ColumnResizing.Automatic };
			// The cast holds because Size is the only combo column in this style.
			grid.EditControlCreated += (sender, e) => ((ComboBox)e.EditControl).Items.AddRange(new object[] { "Small", "Medium", "Large" });
			grid.TableStyles.Add(style);
			// Setting DataSource runs Bind, so the style must already be in TableStyles to find
			// it.
			grid.DataSource = table;

			Form form = new Form { Text = "EvreRex DataGrid example", ClientSize = new Size(400, 300) };
			form.Controls.Add(grid);

			// Eight rows a page; the buttons turn the page and the check box turns paging off.
			CheckBox paging = new CheckBox { Text = "Pages", Checked = true, AutoSize = true };
			Button previous = new Button { Text = "< Previous" };
			Button next = new Button { Text = "Next >" };
			Label page = new Label { AutoSize = true, Padding = new Padding(0, 6, 0, 0) };
			paging.CheckedChanged += (sender, e) => grid.PageManager.PagingEnabled = paging.Checked;
			previous.Click += (sender, e) => grid.PageManager.CurrentPage = Math.Max(0, grid.PageManager.CurrentPage - 1);
			// Both buttons clamp the page, so Previous stops at 0 and Next stops at NumberOfPages
			// - 1.
			next.Click += (sender, e) => grid.PageManager.CurrentPage = Math.Min(grid.PageManager.NumberOfPages - 1, grid.PageManager.CurrentPage + 1);
			grid.PageManager.PropertyChanged += (sender, e) => page.Text = "Page " + (grid.PageManager.CurrentPage + 1) + " of " + grid.PageManager.NumberOfPages;
			grid.PageManager.NumberOfRowsPerPage = 8;
			grid.PageManager.PagingEnabled = true;
			FlowLayoutPanel pager = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32 };
			pager.Controls.AddRange(new Control[] { paging, previous, next, page });
			form.Controls.Add(pager);
			// RowIndex is the cell's row in the whole table, not its row on the page: the first
			// row on page 2, with 8 rows a page, gives 8 and "Peaches 9".
			grid.RowClicked += (sender, e) => form.Text = "Row " + e.RowIndex + ": " + table.Rows[e.RowIndex]["Item"];

			// Negative amounts in red. The handler gives every cell's colours, so it keeps the
			// row style's back colour and the selection's white text itself.
			grid.Cells.GatheringCellColors = delegate (DataGridCell cell, bool selected, DataGridColumn column, out Color fore, out Color back)
			{
				// cell.RowNumber also counts from the top of the table, and the indexer gives null
				// where no style applies.
				DataGridRowStyle rowStyle = style.GridRowStyles[cell.RowNumber];
				back = selected || rowStyle == null ? Color.Transparent : rowStyle.BackColor;
				// Transparent leaves a colour unset; an Amount counts as negative when its text
				// starts with a minus sign.
				fore = selected ? Color.White : column.MappingName == "Amount" && cell.ToString().StartsWith("-") ? Color.Red : Color.Transparent;
			};
			Application.Run(form);
		}

		/// <summary>
		/// A 16 by 16 PNG of a filled circle in the colour.
		/// </summary>
		static PngImage DrawImage(Color color)
		{
			using (Bitmap bitmap = new Bitmap(16, 16))
			using (MemoryStream stream = new MemoryStream())
			{
				using (Graphics gr = Graphics.FromImage(bitmap))
				using (SolidBrush brush = new SolidBrush(color))
					gr.FillEllipse(brush, 1, 1, 14, 14);
				bitmap.Save(stream, ImageFormat.Png);
				// The stream is rewound so PngImage reads from the start; it copies the pixels, so
				// the stream may be disposed afterwards.
				stream.Position = 0;
				return new PngImage(stream);
			}
		}
	}
}
