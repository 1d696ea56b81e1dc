namespace EvreRex.Common.Layout
{
	/// <summary>
	/// Placement of content in a rectangle: vertical position, then horizontal position.
	/// </summary>
	public enum Alignment
	{
		TopLeft,
		TopCenter,
		TopRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		BottomLeft,
		BottomCenter,
		BottomRight
	}
}
