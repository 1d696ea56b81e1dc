/*
 * Handler signature for row click events, receiving the sender and RowClickedEventArgs.
 */
namespace EvreRex.DataGrid {
  public delegate void RowClickedEventHandler(object sender, RowClickedEventArgs e);
}
