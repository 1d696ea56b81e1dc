namespace EvreRex.Common.Layout
{
	/// <summary>
	/// Space in pixels kept free inside each edge of a rectangle.
	/// </summary>
	public struct Margins
	{
		public Margins(int left, int top, int right, int bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public int Left { get; set; }
		public int Top { get; set; }
		public int Right { get; set; }
		public int Bottom { get; set; }
	}
}
