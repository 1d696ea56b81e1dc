/*
 * Handler signature for column header clicks, receiving the sender and
 * ColumnHeaderClickedEventArgs.
 */
namespace EvreRex.DataGrid {
using EvreRex.DataGrid;

public delegate void ColumnHeaderClickedEventHandler( object sender,			ColumnHeaderClickedEventArgs e );
}
