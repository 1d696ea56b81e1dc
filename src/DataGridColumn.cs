using System.ComponentModel;
using EvreRex.Common;
using EvreRex.Common.Layout;

namespace EvreRex.DataGrid
{
	/// <summary>
	/// Base of the column styles: the column's width, margins, alignment and the name of the
	/// table column it shows. Each change is reported through PropertyChanged.
	/// </summary>
	public abstract class DataGridColumn : DisposableObject, INotifyPropertyChanged
	{
		private int _Width = 80;
		private Margins _Margins = new Margins();
		private Alignment _Alignment = Alignment.MiddleLeft;
		private string _MappingName = string.Empty;

		public virtual int Width
		{
			get { return _Width; }
			set
			{
				if (_Width != value)
				{
					_Width = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Width"));
				}
			}
		}

		public virtual Margins Margins
		{
			get { return _Margins; }
			set
			{
				if (!_Margins.Equals(value))
				{
					_Margins = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Margins"));
				}
			}
		}

		public virtual Alignment Alignment
		{
			get { return _Alignment; }
			set
			{
				if (_Alignment != value)
				{
					_Alignment = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Alignment"));
				}
			}
		}

		/// <summary>
		/// Name of the column of the bound table that this column shows.
		/// </summary>
		public virtual string MappingName
		{
			get { return _MappingName; }
			set
			{
				if (_MappingName != value)
				{
					_MappingName = value;
					OnPropertyChanged(new PropertyChangedEventArgs("MappingName"));
				}
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, e);
		}
	}
}
