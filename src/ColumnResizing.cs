/*
 * Names the two column resizing modes, Fixed and Automatic, for choosing column width behaviour.
 */
namespace EvreRex.DataGrid {
public  enum ColumnResizing
{
	Fixed,
	Automatic
}
}
