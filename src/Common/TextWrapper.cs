using System;
using System.Collections.Generic;
using System.Drawing;
using EvreRex.Common.Layout;
using EvreRex.DataGrid;

namespace EvreRex.Common.TextRenderer
{
	/// <summary>
	/// Breaks text into lines that fit a width and draws them in a rectangle.
	/// </summary>
	public static class TextWrapper
	{
		private static readonly string[] s_AnyCharacter = new string[0];
		private static readonly string[] s_WordBreaks = new string[] { " ", "-" };

		/// <summary>
		/// Draws the text inside the margins with the alignment. WrapNone draws one line cut at
		/// the edge, Char breaks lines at any character, OnNaturalBreaks between words, and
		/// SingleLineWorldWrap draws only the first line of whole words.
		/// </summary>
		public static void DrawText(Graphics gr, Rectangle aBounds, string text, Font font, Color color, Alignment alignment, TextWrappingModes mode, Margins margins)
		{
			aBounds.X += margins.Left;
			aBounds.Y += margins.Top;
			aBounds.Width -= margins.Left + margins.Right;
			aBounds.Height -= margins.Top + margins.Bottom;
			if (string.IsNullOrEmpty(text) || aBounds.Width <= 0 || aBounds.Height <= 0)
				return;

			string[] lines;
			if (mode == TextWrappingModes.WrapNone)
				lines = new string[] { text };
			else
				lines = WrapText(gr, font, text, aBounds.Width, mode == TextWrappingModes.Char ? s_AnyCharacter : s_WordBreaks);
			if (mode == TextWrappingModes.SingleLineWorldWrap)
				lines = new string[] { lines[0] };

			using (StringFormat oFormat = UIControl.CreateStringFormat(alignment))
			using (SolidBrush oBrush = new SolidBrush(color))
			{
				// The block of lines is placed vertically by hand; each line then takes the
				// horizontal alignment inside its own one-line rectangle.
				float fLineHeight = font.GetHeight(gr);
				float fY = aBounds.Y;
				if (oFormat.LineAlignment == StringAlignment.Center)
					fY += (aBounds.Height - fLineHeight * lines.Length) / 2f;
				else if (oFormat.LineAlignment == StringAlignment.Far)
					fY += aBounds.Height - fLineHeight * lines.Length;
				oFormat.LineAlignment = StringAlignment.Near;
				oFormat.FormatFlags |= StringFormatFlags.NoWrap;

				foreach (string line in lines)
				{
					gr.DrawString(line, font, oBrush, new RectangleF(aBounds.X, fY, aBounds.Width, fLineHeight), oFormat);
					fY += fLineHeight;
				}
			}
		}

		/// <summary>
		/// Breaks the text into lines no wider than width. A line may end after any of the
		/// separators; with no separator, or only empty ones, it may end after any character. A
		/// piece wider than the width on its own is broken by character. Spaces at the end of a
		/// line are dropped.
		/// </summary>
		public static string[] WrapText(Graphics gr, Font font, string text, int width, string[] separators)
		{
			bool bEveryCharacter = separators.Length == 0 || Array.IndexOf(separators, string.Empty) >= 0;
			List<string> oPieces = new List<string>();
			int nStart = 0;
			for (int i = 0; i < text.Length; i++)
			{
				bool bBreak = bEveryCharacter || i == text.Length - 1;
				foreach (string separator in separators)
					bBreak |= separator.Length > 0 && text.Substring(0, i + 1).EndsWith(separator, StringComparison.Ordinal);
				if (bBreak)
				{
					oPieces.Add(text.Substring(nStart, i + 1 - nStart));
					nStart = i + 1;
				}
			}

			List<string> oLines = new List<string>();
			string szLine = string.Empty;
			foreach (string piece in oPieces)
			{
				if (Fits(gr, font, szLine + piece, width))
				{
					szLine += piece;
				}
				else if (szLine.Length > 0 && Fits(gr, font, piece, width))
				{
					oLines.Add(szLine.TrimEnd());
					szLine = piece;
				}
				else
				{
					// The piece is too wide for any line: it is broken character by character.
					foreach (char c in piece)
					{
						if (szLine.Length > 0 && !Fits(gr, font, szLine + c, width))
						{
							oLines.Add(szLine.TrimEnd());
							szLine = string.Empty;
						}
						szLine += c;
					}
				}
			}
			oLines.Add(szLine.TrimEnd());
			return oLines.ToArray();
		}

		private static bool Fits(Graphics gr, Font font, string text, int width)
		{
			return gr.MeasureString(text.TrimEnd(), font).Width <= width;
		}
	}
}
