using System;
using EvreRex.Common;
using System.Windows.Forms;

namespace EvreRex.DataGrid
{
	/// <summary>
	/// Contains the data	 passed to the <see cref="DataGrid.ContolCreated" /> event which occurs every time a new edit controls is creted.
	/// </summary>
	public class EditContolCreatedEventArgs : EventArgs
	{
		/// <summary>
		/// Both references are stored as given, and null is not rejected.
		/// </summary>
		Control _EditControl;
		DataGridColumn _Column;

		/// <summary>
		/// Creates the new instance.
		/// </summary>
		/// <param name="column">Column for which the edit control has been creted.</param>
		/// <param name="editControl">Reference to the edit control.</param>
		public EditContolCreatedEventArgs(DataGridColumn column, Control editControl)
		{
			_EditControl = editControl;
			_Column = column;
		}

		/// <summary>
		/// Reference to the edit control
		/// </summary>
		public Control EditControl {get { return _EditControl; }}
		/// <summary>
		/// Column for which the edit control has been creted.
		/// </summary>
		public DataGridColumn Column {get { return _Column; }}
	}
}
