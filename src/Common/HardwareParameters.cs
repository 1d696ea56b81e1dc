using System;
using System.Drawing;

namespace EvreRex.Common
{
	/// <summary>
	/// Facts about the display that drawing code scales by.
	/// </summary>
	public static class HardwareParameters
	{
		public static class ScaleFactor
		{
			private static SizeF s_ScaleDimensions = SizeF.Empty;

			/// <summary>
			/// The screen's DPI over 96 on each axis, read once from the screen.
			/// </summary>
			public static SizeF ScaleDimensions
			{
				get
				{
					if (s_ScaleDimensions.IsEmpty)
					{
						using (Graphics gr = Graphics.FromHwnd(IntPtr.Zero))
							s_ScaleDimensions = new SizeF(gr.DpiX / 96f, gr.DpiY / 96f);
					}
					return s_ScaleDimensions;
				}
			}
		}
	}
}
