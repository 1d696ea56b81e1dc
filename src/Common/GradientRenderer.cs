using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace EvreRex.Common.Drawing
{
	/// <summary>
	/// Paints the colours of an InkColor as a vertical gradient.
	/// </summary>
	public static class GradientRenderer
	{
		/// <summary>
		/// Runs from Color1 at the top through the set middle colours to Color4 at the bottom,
		/// spaced evenly. Empty middle colours are skipped, so Color2 and Color3 both Empty give
		/// Color1 to Color4.
		/// </summary>
		public static void PaintGradient(Graphics gr, Rectangle rc, InkColor colors)
		{
			if (rc.Width <= 0 || rc.Height <= 0)
				return;

			List<Color> oStops = new List<Color>();
			oStops.Add(colors.Color1);
			if (colors.Color2 != Color.Empty) oStops.Add(colors.Color2);
			if (colors.Color3 != Color.Empty) oStops.Add(colors.Color3);
			oStops.Add(colors.Color4);

			float[] positions = new float[oStops.Count];
			for (int i = 0; i < positions.Length; i++)
				positions[i] = (float)i / (positions.Length - 1);

			// The brush reaches one pixel past each edge so the first and last rows are not
			// wrapped around to the other end's colour.
			Rectangle rcBrush = new Rectangle(rc.X, rc.Y - 1, rc.Width, rc.Height + 2);
			using (LinearGradientBrush oBrush = new LinearGradientBrush(rcBrush, oStops[0], oStops[oStops.Count - 1], LinearGradientMode.Vertical))
			{
				ColorBlend oBlend = new ColorBlend(oStops.Count);
				oBlend.Colors = oStops.ToArray();
				oBlend.Positions = positions;
				oBrush.InterpolationColors = oBlend;
				gr.FillRectangle(oBrush, rc);
			}
		}
	}
}
