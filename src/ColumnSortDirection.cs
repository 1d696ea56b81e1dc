/*
 * Column sort direction, where None is -1, so Ascending is 0 and Descending 1.
 */
namespace EvreRex.DataGrid {
 public 
enum  
ColumnSortDirection
{
	None=-1,
	Ascending,
	Descending
}
}
