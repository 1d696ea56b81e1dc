using System;
using System.Collections;
using System.ComponentModel;
namespace EvreRex.DataGrid
{
	/// <summary>
	/// Keeps DataGridTableStyle items, subscribes to each added style's property and edit-control
	/// events, and raises them again with the collection as sender.
	/// </summary>
	public class GridTableStylesCollection : CollectionBase , INotifyPropertyChanged , IDisposable 
	{

		#region declarations
		private bool bDisposed = false;
		#endregion

		public GridTableStylesCollection()
		{
		}

		public GridTableStylesCollection(int capacity) : base(capacity)
		{
		}

		#region INotifyPropertyChanged Members
		public event PropertyChangedEventHandler PropertyChanged;
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null) 
				PropertyChanged( this , e );
		}		
		#endregion

		public event EditControlCreatedEventHandler EditControlCreated;

		#region declarations
		/// <summary>
		/// Reading an index outside 0..Count-1 returns null instead of throwing; writing goes
		/// straight to the underlying list.
		/// </summary>
		public DataGridTableStyle this[int index]
		{
			get 
			{
				if (index < this.List.Count && index >= 0) 
					return (DataGridTableStyle)this.List[index];
				else 
					return null;
			}
			set 
			{
				this.List[index] = value;
			}
		}

		public int Add(DataGridTableStyle anItem)
		{
			return this.List.Add(anItem);
		}

		public virtual bool Contains(DataGridTableStyle anItem)
		{
			return this.List.Contains(anItem);
		}


		public virtual int IndexOf(DataGridTableStyle anItem)
		{
			return this.List.IndexOf(anItem);
		}

		public virtual void Insert(int index, DataGridTableStyle anItem)
		{
			this.List.Insert(index, anItem);
		}

		public virtual void Remove(DataGridTableStyle anItem)
		{
			this.List.Remove(anItem);
		}

		#endregion

		#region CollectionBase overridden methods
		protected override void OnClear()
		{
			base.OnClear ();
			foreach( object elem in this.List ) 
			{
				DataGridTableStyle ts = elem as DataGridTableStyle;
				if( ts != null ) 
				{
					ts.PropertyChanged -= new PropertyChangedEventHandler(DataGridTableStyle_PropertyChanged);
					ts.EditControlCreated -= new EditControlCreatedEventHandler(ts_EditControlCreated);
					ts.Clear();
				}
			}
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete ();
			this.OnPropertyChanged(new PropertyChangedEventArgs("Count"));
		}

		/// <summary>
		/// This runs after the item is in the list, so handlers of the Count notification already
		/// see it.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			DataGridTableStyle tableStyle = value as DataGridTableStyle;
			if( tableStyle != null ) 
			{
				tableStyle.PropertyChanged += new PropertyChangedEventHandler(DataGridTableStyle_PropertyChanged);
				tableStyle.EditControlCreated += new EditControlCreatedEventHandler(ts_EditControlCreated);
				// Subscribers also hear about combo box edit controls that existed before the
				// style was added.
				InitGridTableStyle( tableStyle );
			}
			this.OnPropertyChanged(new PropertyChangedEventArgs("Count" ));
		}

		/// <summary>
		/// Raises EditControlCreated once for each DataGridComboBoxColumn in the style; other
		/// column types are skipped.
		/// </summary>
		private void InitGridTableStyle( DataGridTableStyle gridTableStyle )
		{
			foreach( DataGridColumn gridColumn in gridTableStyle.GridColumnStyles )
			{
				DataGridComboBoxColumn cbc = gridColumn as DataGridComboBoxColumn;
				if( cbc == null )
					continue;
				this.OnEditControlCreated( new EditContolCreatedEventArgs( cbc, cbc.EditComboBox ) );
			}
		}

		/// <summary>
		/// The args pass through unchanged, so they keep the original column and control while the
		/// sender becomes the collection.
		/// </summary>
		private void ts_EditControlCreated(object sender, EditContolCreatedEventArgs e)
		{
			this.OnEditControlCreated(e);
		}

		protected virtual void OnEditControlCreated( EditContolCreatedEventArgs args )
		{
			if( EditControlCreated != null )
				EditControlCreated( this, args );
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);
			DataGridTableStyle tableStyle = value as DataGridTableStyle;
			if( tableStyle != null ) 
			{
				// Removal with new delegates matches on target and method, so this detaches the
				// handlers attached on insert.
				tableStyle.PropertyChanged -= new PropertyChangedEventHandler(DataGridTableStyle_PropertyChanged);
				tableStyle.EditControlCreated -= new EditControlCreatedEventHandler(ts_EditControlCreated);
			}
			this.OnPropertyChanged(new PropertyChangedEventArgs("Count"));
		}

		/// <summary>
		/// A style replaced through the indexer is detached as on removal, and the new one is
		/// attached as on insertion.
		/// </summary>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			OnRemoveComplete(index, oldValue);
			OnInsertComplete(index, newValue);
		}
		#endregion

		#region Destructor/Dispose
		/// <summary>
		/// Primary implementation of the Dispose pattern. This private method is called by the
		/// public Dispose method and the Finalize method. Dispose() may be called multiple times.
		/// </summary>
		/// <param name="bDisposing">True if being called from Dispose, false if called from Finalize</param>
		protected virtual void Dispose(bool bDisposing)
		{
			if (!bDisposed)
			{
				// Clear runs only on the Dispose path; the finalizer path leaves the list alone,
				// and any later call does nothing.
				if (bDisposing)
				{
					// Dispose managed resources here (other objects that support IDisposable)
					// Dispose of the "holder" items (a cheap way to release everything)
					Clear();
				}

				// Signal the object has been disposed so that subsequent calls don't try to
				// re-allocate the object and/or re-dispose it.
				bDisposed = true;
			}
			return;
		}

		/// <summary>
		/// Dispose() calls Dispose(true).
		/// </summary>
		public void Dispose()
		{
			// The true value indicates that the Dispose was requested by the programmer.
			Dispose(true);

			// In cases where Dispose has been called, prevent the Garbage Collector from
			// calling the Finalize method (our destructor).
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Destructor. Relies on the Dispose pattern in .NET and is called by the Finalize intermediate
		/// language (IL) method on reference types. Finalize is called by the system when Dispose hasn't
		/// been called and by the garbage collector as part of resource cleanup before recovering memory.
		/// We do not want to recover memory of a disposed instance.
		/// </summary>
		~GridTableStylesCollection()
		{
			// Reference types are finalized in a separate queue or discovery. Finalization occurs some
			// time after the last reference is removed, and Dispose is the preferred way to avoid
			// the expense of finalization.

			// False indicates that the Dispose was initiated by the garbage collector as part of 
			// resource cleanup before recovering memory.
			Dispose(false);
		}
		#endregion

        /// <summary>
        /// The property name passes through as it is, so listeners cannot tell from the args which
        /// style changed.
        /// </summary>
        void DataGridTableStyle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.OnPropertyChanged(e);
        }

 
	}
}
