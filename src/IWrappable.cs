/*
 * Contract for items that carry a settable text wrapping mode and a value format string.
 */
namespace EvreRex.DataGrid {
using EvreRex.Common.TextRenderer;

public interface IWrappable
	{
		TextWrappingModes WrapMode{get;set;}
		string ValueStringFormat{get;set;}
	}
}
