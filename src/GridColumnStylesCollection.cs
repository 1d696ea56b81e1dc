namespace EvreRex.DataGrid
{
    using System;
    using System.Collections;
    using System.ComponentModel;

    public class GridColumnStylesCollection : CollectionBase, INotifyPropertyChanged, IDisposable {
        private Hashtable _HashBySymbol;

        #region Constructors
        public GridColumnStylesCollection() {
            _HashBySymbol = new Hashtable();
        }
		/// <summary>
		/// Initializes a new instance of GridColumnStylesCollection class with the specified initial capacity.
		/// </summary>
		/// <param name="capacity"></param>
		public GridColumnStylesCollection(int capacity) : base(capacity)
        {
            _HashBySymbol = new Hashtable();
        }
        #endregion

        #region PropertyChanged / EditControlCreated
        public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, e);
			}
        }

        private void ColumnStylePropertyChanged(object sender, PropertyChangedEventArgs e) {
            // The forwarded name is the sender's ToString plus the property. A DataGridImageColumn
            // reports "DataGridImageColumn.P".
            PropertyChangedEventArgs oArgs = new PropertyChangedEventArgs(sender.ToString() + "." + e.PropertyName);
            OnPropertyChanged(oArgs);
        }

        public DataGridColumn this[int index] {
            get {
                // An out-of-range index returns null instead of throwing. The setter still throws
                // through List.
                return ((index >= 0) && (index < List.Count)) ? 
                    (DataGridColumn)List[index]:		//return the element
                    null;							// null by default
            }

            set {
                List[index] = value;
            }

        }

        /// <summary>
        /// Linear search by MappingName. The first match wins when names repeat, and null is
        /// returned when none matches.
        /// </summary>
        public DataGridColumn this[String sMappingName] {
            get {
                foreach (DataGridColumn oColumn in this.List) {
                    if (oColumn.MappingName == sMappingName)
                        return oColumn;

                }
                //if we reached this, none found
                return null;
            }
        }

        #endregion //Notifications

        #region Interface
        /// <summary>
        /// Goes through List so OnInsertComplete subscribes to the column. Adding the same column
        /// twice subscribes it twice and forwards each change twice.
        /// </summary>
        public int Add(DataGridColumn anItem) {
            return List.Add(anItem);
        }

        // Test for the presence of a DataGridColumn in the collection. 
        public virtual bool Contains(DataGridColumn anItem) {
            return List.Contains(anItem);
        }

        // Returns the index in the collection of the specified DataGridColumn. 
        public virtual int IndexOf(DataGridColumn anItem) {
            return List.IndexOf(anItem);
        }

        // Inserts a DataGridColumn at the specified location in the collection. 
        public virtual void Insert(int index, DataGridColumn anItem) {
            List.Insert(index, anItem);
        }

        // Removes the specified DataGridColumn from the collection.
        public virtual void Remove(DataGridColumn anItem) {
            List.Remove(anItem);
        }
        #endregion //Interface

        #region CollectionBase members

        protected override void OnClear() {
            base.OnClear();
            foreach (object oItem in List) {
                DataGridColumn dgColumnItem = oItem as DataGridColumn;
                
                if (dgColumnItem != null) {
                    // unhook the ColumnStylePropertyChanged notification handler
                    dgColumnItem.PropertyChanged -= new PropertyChangedEventHandler(ColumnStylePropertyChanged);

                    // Call dispose method
                    if (dgColumnItem != null) {
                        dgColumnItem.Dispose();
                    }
                }
            }
        }

        protected override void OnClearComplete() {
            base.OnClearComplete();
			// Raised once per Clear with the collection's own name as the property.
			OnPropertyChanged(
				new PropertyChangedEventArgs("GridColumnStylesCollection"));
        }

        /// <summary>
        /// Runs after CollectionBase has stored the item. The column's handler is attached before
        /// anyone is told the collection changed.
        /// </summary>
        protected override void OnInsertComplete(int index, object value) {

            
            DataGridColumn oDataGridColumn = value as DataGridColumn;
            if (oDataGridColumn != null) {
                oDataGridColumn.PropertyChanged += new PropertyChangedEventHandler(ColumnStylePropertyChanged);
            }
             

            // A combo column announces its edit control only at insertion. Listeners attached
            // later are not told about columns already present.
            DataGridComboBoxColumn dgComboColumn = value as DataGridComboBoxColumn;
            if (dgComboColumn != null) {
                triggerControlCreatedIfPossible(dgComboColumn);
            }

            // EditControlCreated fires before this change notification.
            base.OnInsertComplete(index, value);
            OnPropertyChanged(new PropertyChangedEventArgs("GridColumnStylesCollection"));
        }

        private void triggerControlCreatedIfPossible(DataGridComboBoxColumn dgComboColumn) {
            // Nothing is raised without a subscriber or before the combo column has an
            // EditComboBox, and the announcement is not retried.
            if (EditControlCreated != null && dgComboColumn != null && dgComboColumn.EditComboBox != null)
                EditControlCreated(this, new EditContolCreatedEventArgs(dgComboColumn, dgComboColumn.EditComboBox));

        }

        public event EditControlCreatedEventHandler EditControlCreated;

        /// <summary>
        /// Removed columns stop reporting through this collection but are not disposed, so the
        /// caller owns them again.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value) {
            DataGridColumn oDataGridColumn = value as DataGridColumn;
            if (oDataGridColumn != null) {
                oDataGridColumn.PropertyChanged -= new PropertyChangedEventHandler(ColumnStylePropertyChanged);
            }
            base.OnRemoveComplete(index, value);
            OnPropertyChanged(new PropertyChangedEventArgs("GridColumnStylesCollection"));

        }

        /// <summary>
        /// A column replaced through the indexer is detached as on removal, and the new one is
        /// attached as on insertion.
        /// </summary>
        protected override void OnSetComplete(int index, object oldValue, object newValue) {
            OnRemoveComplete(index, oldValue);
            OnInsertComplete(index, newValue);
        }

        #endregion // CollectionBase Members

        #region IDisposable Members

        private bool bDisposed;

        protected virtual void Dispose(bool bDisposing) {
            //If you need thread safety, use a lock around these  
            //operations, as well as in your methods that use the resource. 
            if (!bDisposed) {
                // Clearing only on an explicit Dispose keeps the finalizer from touching columns
                // that may already be finalized.
                if (bDisposing) {
                    //free managed resources
                    Clear();
                }

                bDisposed = true;
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// Destructor
        ~GridColumnStylesCollection() {
            Dispose(false);
        }




        #endregion
    }
}
