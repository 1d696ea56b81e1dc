/*
 * Handler signature for edit-control-created events, receiving the sender and
 * EditContolCreatedEventArgs.
 */
namespace EvreRex.DataGrid {
public delegate void EditControlCreatedEventHandler(object sender,EditContolCreatedEventArgs args);
}
