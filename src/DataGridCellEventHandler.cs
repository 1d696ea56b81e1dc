/*
 * Handler signature for grid cell events, receiving the sender and DataGridCellEventArgs.
 */
namespace EvreRex.DataGrid {
public delegate void DataGridCellEventHandler(object sender, DataGridCellEventArgs e);

}
