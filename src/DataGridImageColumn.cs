/*
 * A column whose cells store an integer index into its PngImageList; DataGridImageCell reads that
 * list to draw the chosen image centred and to widen the column to fit it. It also keeps an
 * integer default value that starts at -1. Both values follow the ShouldSerializeX/ResetX naming
 * pattern, which System.ComponentModel finds by name, so only values that differ from their
 * defaults are serialized.
 */
namespace EvreRex.DataGrid {
    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.Drawing.Drawing2D;
    using EvreRex.Common;

    #endregion //using Directives

    /// <summary>
    /// This class works coupled to the DataGrid
    /// and permits to have an image inside the DataGrid's cell
    /// The properties permit the user to give
    /// a PngImageList with the images for the cells
    /// </summary>
    public class DataGridImageColumn : DataGridColumn {

        #region Constructors

        public DataGridImageColumn()
            : base() {
        }

        #endregion //Constructors

        #region DefaultValue

        /// <summary>
        /// -1 is the unset sentinel that ShouldSerializeDefaultValue compares against; as an image
        /// index it draws nothing, because DataGridImageCell.Draw requires an index of 0 or more.
        /// </summary>
        private static Int32 s_nDefaultValue = -1;
        private Int32 _DefaultValue = s_nDefaultValue;

        internal virtual Int32 GetDefaultValue() {
            return _DefaultValue;
        }

        internal virtual void SetDefaultValue(Int32 newValue) {
            if (this._DefaultValue != newValue) {
                this._DefaultValue = newValue;
            }
        }
        #region DefaultValueHelpers

        protected virtual bool ShouldSerializeDefaultValue() {
            return !(GetDefaultValue() == s_nDefaultValue);
        }

        protected virtual void ResetDefaultValue() {
            SetDefaultValue(s_nDefaultValue);
        }

        #endregion //DefaultValueHelpers


        #endregion //DefaultValue

        #region PngImageList

        /// <summary>
        /// Starts as null, so a new column has no images: its cells draw nothing and
        /// FitColumnWidthToContent leaves the width unchanged.
        /// </summary>
        private static PngImageList s_pngImageDefaultList = null;
        private PngImageList _pngImageList = s_pngImageDefaultList;

        public virtual PngImageList PngImageList {
            get { return _pngImageList; }
            set {
                // Replacing the list only swaps the reference; the old list is not disposed here,
                // unlike in ResetPngImageList.
                if (_pngImageList != value) {
                    _pngImageList = value;
                }
            }

        }
        #region PngImageMapHelpers

        protected virtual bool ShouldSerializePngImageList() {
            return !(PngImageList == null);
        }

        /// <summary>
        /// Reset treats the list as owned by this column: it empties and disposes the list before
        /// dropping it, so the instance should not still be in use elsewhere.
        /// </summary>
        protected virtual void ResetPngImageList() {
            if (PngImageList != null) {
                PngImageList.Images.Clear();
                PngImageList.Dispose();
                PngImageList = null;
            }
        }
        #endregion //PngImageListHelpers


        #endregion //PngImageList

        public override string ToString() {
            return "DataGridImageColumn";
        }
    }
}
