using System.Windows.Forms;

namespace EvreRex.DataGrid
{
	/// <summary>
	/// A text column whose cells are edited by picking from a ComboBox. The collections announce
	/// the EditComboBox through EditControlCreated so the host can fill its items.
	/// </summary>
	public class DataGridComboBoxColumn : DataGridTextColumn
	{
		private ComboBox _EditComboBox = new ComboBox();

		public ComboBox EditComboBox
		{
			get { return _EditComboBox; }
		}

		protected override void Dispose(bool bDisposing)
		{
			base.Dispose(bDisposing);
			if (bDisposing && _EditComboBox != null)
			{
				_EditComboBox.Dispose();
				_EditComboBox = null;
			}
		}
	}
}
