using System;

namespace EvreRex.DataGrid
{
	/// <summary>
	/// Arguments of CustomEditorDelegate. Custom editors are not part of this library, so it
	/// carries nothing yet.
	/// </summary>
	public class CustomEditorEventArgs : EventArgs
	{
	}
}
