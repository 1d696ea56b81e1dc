using System;
using System.Drawing;
using EvreRex.Common;

namespace EvreRex.DataGrid
{
    /// <summary>
    /// Datagrid cell used to hold an
    /// integer associated with the index of an image
    /// in the PngImageList of the owning DataGridImageColumn
    /// </summary>
    public class DataGridImageCell : DataGridCell
    {
        #region Constructors
        public DataGridImageCell()
            : base()
        {

        }

        public DataGridImageCell(int aRowNumber, int aColumnNumber)
            : base(aRowNumber, aColumnNumber)
        {

        }

        public DataGridImageCell(int aRowNumber, int aColumnNumber, int nValue)
            : this(aRowNumber, aColumnNumber)
        {
            m_Value = nValue;
        }

        #endregion //constructors

        private static String s_szExceptionMessage = "Trying to SetValue against integer, but is not castable to int or is null";

        #region accessors
        public int Value
        {
            // Throws if the stored value is not a boxed int, so only the constructor, SetIntValue
            // and SetValue should set m_Value.
            get { return (int)m_Value; }
        }
        #endregion

        #region internal methods

        internal void SetIntValue(int value)
        {
            SetValue((object)value);
        }

        #endregion

        #region public methods

        /// <summary>
        /// Accepts an int or a numeric string such as "3". Null, any other type, or a string that
        /// int.Parse rejects, raises ArgumentException with the shared message.
        /// </summary>
        public override void SetValue(object oValue)
        {
            if (oValue == null)
            {
                throw new ArgumentException(s_szExceptionMessage);
            }

            if (oValue is string)
            {
                try
                {
                    m_Value = int.Parse((string)oValue);
                }
                catch (Exception)
                {
                    throw new ArgumentException(s_szExceptionMessage);
                }
            }
            else if (oValue is int)
                m_Value = (int)oValue;
            else
                throw new ArgumentException(s_szExceptionMessage);
        }
        #endregion

        #region overridden methods from DataGridCell
        /// <summary>
        /// Performs a duplication of the current cell and returns a new instance as Cell
        /// </summary>
        /// <returns>Duplicated DataGridImageCell</returns>
        internal override DataGridCell Duplicate()
        {
            // The copy takes the coordinates and the image index. There is no other per-cell state
            // to carry over.
            DataGridImageCell oNewCell = new DataGridImageCell();
            oNewCell.ColumnNumber = ColumnNumber;
            oNewCell.RowNumber = RowNumber;
            oNewCell.SetIntValue(this.Value);
            return oNewCell;
        }
        protected internal override void Draw(Graphics gr, Rectangle aBounds, Color aForeColor, DataGridColumn aDataGridColumn)
        {
            // Cell holds an integer, indicating the image indexed from the column's PngImageList
            DataGridImageColumn oImageColumn = aDataGridColumn as DataGridImageColumn;
           
            int nImageIndex = Value;
            // A negative index, such as the column default of -1, or one past the end of the list
            // draws nothing. The same guard is repeated in FitColumnWidthToContent.
            if (nImageIndex >= 0 &&
                oImageColumn != null &&
                oImageColumn.PngImageList != null && 
                nImageIndex < oImageColumn.PngImageList.Images.Count )
            {
                PngImage oImage = oImageColumn.PngImageList.Images[nImageIndex];

                // Alter to add margins
                aBounds.X += aDataGridColumn.Margins.Left;
                aBounds.Y += aDataGridColumn.Margins.Top;
                // Margins shrink the drawing area on both sides. For example, width 40 with left 2
                // and right 3 leaves X + 2 and width 35.
                aBounds.Width -= aDataGridColumn.Margins.Left + aDataGridColumn.Margins.Right;
                aBounds.Height -= aDataGridColumn.Margins.Top + aDataGridColumn.Margins.Bottom;

                // Center the image, not drawing out the margins
                int nImageLeft = aBounds.X + (aBounds.Width - oImage.Size.Width) / 2;
                // Integer division truncates. Bounds X 2 and width 35 with a 16-pixel image gives
                // left 2 + 19 / 2 = 11.
                int nImageTop = aBounds.Y + (aBounds.Height - oImage.Size.Height) / 2;

                Rectangle rectImage = new Rectangle(nImageLeft, nImageTop, oImage.Size.Width, oImage.Size.Height);

                oImage.Draw(gr, rectImage);
            }
        }

        /// <summary>
        /// Only ever widens the column and never narrows it. The needed width is the image width
        /// plus both margins, for example 16 + 2 + 3 = 21.
        /// </summary>
        public override void FitColumnWidthToContent(Graphics gr, DataGridColumn column, int rowHeight)
        {
            DataGridImageColumn oImageColumn = column as DataGridImageColumn;

            int nImageIndex = Value;

            // Cells that would draw nothing leave the column width unchanged.
            if (    nImageIndex >= 0
                 && oImageColumn != null
                 && oImageColumn.PngImageList != null
                 && nImageIndex < oImageColumn.PngImageList.Images.Count)
            {

                PngImage oImage = oImageColumn.PngImageList.Images[nImageIndex];
                int nNeeded = oImage.Size.Width + column.Margins.Left + column.Margins.Right;
                
                // if the column is smaller, resize it
                if (column.Width < nNeeded)
                {
                    column.Width = nNeeded;
                }
            }
        }

        #endregion //overridden methods from DataGridCell
    }
}
