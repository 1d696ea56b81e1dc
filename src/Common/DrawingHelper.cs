namespace EvreRex.Common.Drawing
{
	/// <summary>
	/// Shared drawing state handed to each UIControl; it holds nothing yet.
	/// </summary>
	public class DrawingHelper
	{
	}
}
