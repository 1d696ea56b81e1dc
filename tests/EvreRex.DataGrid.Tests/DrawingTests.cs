/*
 * Checks the text and gradient drawing helpers: word and character wrapping of a string into lines
 * no wider than a measured width, how the four TextWrappingModes lay out the same text
 * differently, and how a gradient blends from its first colour to its last through any middle
 * colours that are set.
 */
using System.Drawing;
using EvreRex.Common.Drawing;
using EvreRex.Common.Layout;
using EvreRex.Common.TextRenderer;
using Xunit;

namespace EvreRex.DataGrid.Tests
{
	public class DrawingTests
	{
		[Fact]
		public void EachWrapModeLaysTheTextOutDifferently()
		{
			Bitmap[] drawn = new Bitmap[4];
			using (Font font = new Font("Tahoma", 8))
			{
				int width;
				using (Bitmap bitmap = new Bitmap(1, 1))
				using (Graphics gr = Graphics.FromImage(bitmap))
				{
					// The width is that of wide wo, so wide fits on a line but wide words does
					// not; splitting on a space gives one word per line.
					width = (int)gr.MeasureString("wide wo", font).Width;
					Assert.Equal(new[] { "wide", "words", "here" }, TextWrapper.WrapText(gr, font, "wide words here", width, new[] { " " }));
					// An empty separator breaks inside words, so the first line holds wide plus
					// the start of words, and joining the lines loses no letters.
					string[] byChar = TextWrapper.WrapText(gr, font, "wide words here", width, new[] { "" });
					Assert.StartsWith("wide w", byChar[0]);
					Assert.Equal("widewordshere", string.Concat(byChar).Replace(" ", ""));
				}

				// Margins of 2 on each side leave the text the width of "wide wo".
				for (int mode = 0; mode < 4; mode++)
				{
					drawn[mode] = new Bitmap(width + 4, 60);
					using (Graphics gr = Graphics.FromImage(drawn[mode]))
					{
						gr.Clear(Color.White);
						TextWrapper.DrawText(gr, new Rectangle(0, 0, width + 4, 60), "wide words here", font, Color.Black, Alignment.TopLeft, (TextWrappingModes)mode, new Margins(2, 2, 2, 2));
					}
				}
			}
			// Each mode's ink count for every pixel row of the 60-high bitmap forms a vertical
			// profile, and all four profiles must differ pairwise.
			int[][] inkPerRow = new int[4][];
			for (int mode = 0; mode < 4; mode++)
			{
				inkPerRow[mode] = new int[60];
				for (int y = 0; y < 60; y++)
					inkPerRow[mode][y] = Grids.Ink(drawn[mode], new Rectangle(0, y, drawn[mode].Width, 1));
			}
			for (int a = 0; a < 4; a++)
				for (int b = a + 1; b < 4; b++)
					Assert.NotEqual(inkPerRow[a], inkPerRow[b]);
			// The single-line modes leave the second line empty, the wrapping ones fill it.
			Rectangle secondLine = new Rectangle(0, 20, drawn[0].Width, 40);
			Assert.Equal(0, Grids.Ink(drawn[(int)TextWrappingModes.WrapNone], secondLine));
			Assert.Equal(0, Grids.Ink(drawn[(int)TextWrappingModes.SingleLineWorldWrap], secondLine));
			Assert.True(Grids.Ink(drawn[(int)TextWrappingModes.Char], secondLine) > 0);
		}

		[Fact]
		public void GradientRunsFromTheFirstColourThroughTheSetMiddlesToTheLast()
		{
			using (Bitmap bitmap = new Bitmap(10, 90))
			using (Graphics gr = Graphics.FromImage(bitmap))
			{
				// Color.Empty marks an unset middle colour: with both middles unset, red at the
				// top runs into blue at the bottom, and the middle row, y 45 of 90, mixes the two.
				GradientRenderer.PaintGradient(gr, new Rectangle(0, 0, 10, 90), new InkColor(Color.Red, Color.Empty, Color.Empty, Color.Blue));
				Assert.True(bitmap.GetPixel(5, 0).R > 200 && bitmap.GetPixel(5, 89).B > 200);
				Assert.True(bitmap.GetPixel(5, 45).R > 100 && bitmap.GetPixel(5, 45).B > 100);

				// Setting the second colour to lime makes the middle row lime.
				GradientRenderer.PaintGradient(gr, new Rectangle(0, 0, 10, 90), new InkColor(Color.Red, Color.Lime, Color.Empty, Color.Blue));
				Assert.True(bitmap.GetPixel(5, 45).G > 200);
			}
		}
	}
}
