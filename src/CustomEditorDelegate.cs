/*
 * Handler signature for custom editor events, receiving the sender and CustomEditorEventArgs.
 */
namespace EvreRex.DataGrid {
public delegate void CustomEditorDelegate(object sender,CustomEditorEventArgs e);
}
