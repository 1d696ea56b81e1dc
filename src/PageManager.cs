using System.ComponentModel;

namespace EvreRex.DataGrid
{
	/// <summary>
	/// Splits the grid's rows into pages of NumberOfRowsPerPage rows and chooses the page shown.
	/// </summary>
	public class PageManager : INotifyPropertyChanged
	{
		private bool _PagingEnabled = false;
		private int _NumberOfRowsPerPage = 10;
		private int _CurrentPage = 0;
		private int _NumberOfPages = 1;

		public bool PagingEnabled
		{
			get { return _PagingEnabled; }
			set
			{
				if (_PagingEnabled != value)
				{
					_PagingEnabled = value;
					OnPropertyChanged(new PropertyChangedEventArgs("PagingEnabled"));
				}
			}
		}

		public int NumberOfRowsPerPage
		{
			get { return _NumberOfRowsPerPage; }
			set
			{
				if (_NumberOfRowsPerPage != value)
				{
					_NumberOfRowsPerPage = value;
					OnPropertyChanged(new PropertyChangedEventArgs("NumberOfRowsPerPage"));
				}
			}
		}

		/// <summary>
		/// The page shown, counted from 0.
		/// </summary>
		public int CurrentPage
		{
			get { return _CurrentPage; }
			set
			{
				if (_CurrentPage != value)
				{
					_CurrentPage = value;
					OnPropertyChanged(new PropertyChangedEventArgs("CurrentPage"));
				}
			}
		}

		/// <summary>
		/// How many pages the grid's rows fill, at least one; the grid keeps it up to date.
		/// </summary>
		public int NumberOfPages
		{
			get { return _NumberOfPages; }
			internal set
			{
				if (_NumberOfPages != value)
				{
					_NumberOfPages = value;
					OnPropertyChanged(new PropertyChangedEventArgs("NumberOfPages"));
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
