namespace EvreRex.Common.TextRenderer
{
	/// <summary>
	/// How text wider than its rectangle is laid out: WrapNone cuts one line at the edge, Char
	/// breaks lines at any character, OnNaturalBreaks breaks lines between words, and
	/// SingleLineWorldWrap keeps one line of the whole words that fit.
	/// </summary>
	public enum TextWrappingModes
	{
		WrapNone,
		Char,
		OnNaturalBreaks,
		SingleLineWorldWrap
	}
}
