/*
 * Holds the column and row style collections for the table named by MappingName. It re-raises
 * their change notifications as its own PropertyChanged, prefixing each name with the collection
 * it came from. It also forwards EditControlCreated from the column collection with itself as
 * sender. The constructor wires these handlers. Dispose clears both collections, unhooks the
 * handlers and sets both to null, so the accessors return null afterwards.
 */
namespace EvreRex.DataGrid {
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Represents a table of data and its grid column styles.
    /// </summary>
    public class DataGridTableStyle : INotifyPropertyChanged, IDisposable {

        #region Constructors

        public DataGridTableStyle() {
            _GridColumnStyles = new GridColumnStylesCollection();
            // With these handlers, a property P raised by a DataGridImageColumn reaches listeners
            // here as "GridColumnStyles.DataGridImageColumn.P", because the collection first
            // prefixes the column's ToString.
            _GridColumnStyles.PropertyChanged += new PropertyChangedEventHandler(GridColumnStylesPropertyChanged);
            _GridColumnStyles.EditControlCreated += new EditControlCreatedEventHandler(GridColumnStyles_EditControlCreated);
            _GridRowStyles = new GridRowStylesCollection();
            _GridRowStyles.PropertyChanged += new PropertyChangedEventHandler(GridRowStylesPropertyChanged);
        }

        #endregion //constructors

        private GridColumnStylesCollection _GridColumnStyles;
        private GridRowStylesCollection _GridRowStyles;

        /// <summary>
        /// Only the sender changes; the event args, which carry the combo column and its edit
        /// control, are passed on as they are.
        /// </summary>
        private void GridColumnStyles_EditControlCreated(object sender, EditContolCreatedEventArgs e) {
            OnEditControlCreated(e);
        }

        /// <summary>
        /// The empty string marks MappingName as unset: ShouldSerializeMappingName stays false
        /// until another name is assigned.
        /// </summary>
        private static String s_DefaultUnSetMappingName = String.Empty;
        private String _MappingName = s_DefaultUnSetMappingName;

        // Clear the GridColumnStyles and GridRowStyles collections. 
        public virtual void Clear() {
            // Clearing the column collection disposes each column in its OnClear, so cleared
            // columns must not be added again. Its OnClearComplete then raises
            // "GridColumnStylesCollection", which arrives here as
            // "GridColumnStyles.GridColumnStylesCollection".
            _GridColumnStyles.Clear();
            _GridRowStyles.Clear();
        }

        #region GridColumnStyles
        public virtual GridColumnStylesCollection GridColumnStyles {
            get { return _GridColumnStyles; }
        }
        #endregion //GridColumnStyles

        #region GridRowStyles

        public virtual GridRowStylesCollection GridRowStyles {
            get { return _GridRowStyles; }
        }
        #endregion //GridRowStyles

        #region MappingName

        /// <summary>
        /// Gets or sets the name that determines which table of data to use for these grid styles.  
        /// </summary>
        public virtual String MappingName {
            get {
                return _MappingName;
            }
            set {
                // Assigning the current name raises nothing. Assigning null differs from the empty
                // default, so it raises the event, and ShouldSerializeMappingName then returns
                // true.
                if (_MappingName != value) {
                    _MappingName = value;
                    OnPropertyChanged(new
                        PropertyChangedEventArgs("MappingName"));
                }
            }
        }
        #region MappingNameHelpers

        protected virtual bool ShouldSerializeMappingName() {
            return !(MappingName == s_DefaultUnSetMappingName);
        }

        protected virtual void ResetMappingName() {
            // The reset goes through the setter, so it raises PropertyChanged only when the name
            // was not already empty.
            MappingName = s_DefaultUnSetMappingName;
        }
        #endregion //MappingNameHelpers
        #endregion //MappingName

        #region PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        //Provides notification to listeners that a 
        //property of the DataGridTableStyle has changed. 
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) {
            if (PropertyChanged != null) {
                PropertyChanged(this, e);
            }
        }
        #endregion //PropertyChanged

        #region EditControlCreated

        protected virtual void OnEditControlCreated(EditContolCreatedEventArgs args) {
            if (EditControlCreated != null) {
                EditControlCreated(this, args);
            }
        }

        public event EditControlCreatedEventHandler EditControlCreated;

        #endregion

        #region Changed notification handlers
        private void GridColumnStylesPropertyChanged(object sender, PropertyChangedEventArgs e) {
            // For example, a collection change named "X" is raised here as "GridColumnStyles.X";
            // rows use the "GridRowStyles." prefix instead.
            PropertyChangedEventArgs ourArgs = new PropertyChangedEventArgs("GridColumnStyles." + e.PropertyName);
            OnPropertyChanged(ourArgs);
        }
        private void GridRowStylesPropertyChanged(object sender, PropertyChangedEventArgs e) {
            PropertyChangedEventArgs ourArgs = new PropertyChangedEventArgs("GridRowStyles." + e.PropertyName);
            OnPropertyChanged(ourArgs);
        }
        #endregion //Change notification handlers


        #region IDisposable Members

        private bool bDisposed;

        protected virtual void Dispose(bool bDisposing) {
            //If you need thread safety, use a lock around these  
            //operations, as well as in your methods that use the resource. 
            if (!bDisposed) {
                if (bDisposing) {
                    //free managed resources
                    _GridColumnStyles.Clear();
                    // The collection is cleared before the handler is removed, so the clear
                    // notification still reaches this object's listeners. Removing a new delegate
                    // instance works because delegates compare equal by target and method.
                    _GridColumnStyles.PropertyChanged -= new PropertyChangedEventHandler(GridColumnStylesPropertyChanged);
                    _GridColumnStyles.EditControlCreated -= new EditControlCreatedEventHandler(GridColumnStyles_EditControlCreated);
                    // The column collection's Dispose calls Clear again, but the list is already
                    // empty, so no column is disposed twice.
                    _GridColumnStyles.Dispose();
                    _GridColumnStyles = null;

                    _GridRowStyles.Clear();
                    _GridRowStyles.PropertyChanged -= new PropertyChangedEventHandler(GridRowStylesPropertyChanged);
                    // The row collection is only cleared and unhooked; it is not disposed.
                    _GridRowStyles = null;

                }
                bDisposed = true;
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// Destructor
        ~DataGridTableStyle() {
            // The finalizer passes false, so the collections are not touched and are left to their
            // own finalizers.
            Dispose(false);
        }

        #endregion
    }
}
