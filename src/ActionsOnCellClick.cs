/*
 * Chooses whether a cell click selects just that cell or its whole row.
 */
namespace EvreRex.DataGrid {
public 
enum  
ActionsOnCellClick
{
SelectCell
,
SelectWholeRow
}
}
