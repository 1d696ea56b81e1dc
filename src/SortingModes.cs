/*
 * Sorting modes, where None is zero and the default, then by one column or by several.
 */
namespace EvreRex.DataGrid {
public  enum SortingModes
{
None=0,
ByOneColumn,
ByMultipleColumns
}
}
