using System;
using System.Drawing;

using EvreRex.Common;
using EvreRex.Common.Layout;
using EvreRex.Common.TextRenderer;

namespace EvreRex.DataGrid
{
    public class DataGridTextCell : DataGridCell, IDisposable, IFormattable
    {
        protected FontStyle KDefaultFontStyle = FontStyle.Regular;

        protected string    KDefaultFontName = "Tahoma";
        protected float     KDefaultFontSize = 8;

        #region members
        ///<summary>
        /// This stores the font used for displaying and editing the cell
        ///</summary>
        private Font m_Font = null;
        #endregion //members

        #region constructor
        public DataGridTextCell() {
            this.RowNumber = this.ColumnNumber = -1;
        }

        public DataGridTextCell(int nRowIndex, int nColumnIndex) {
            this.RowNumber = nRowIndex;
            this.ColumnNumber = nColumnIndex;
        }
        #endregion //constructor

        /// <summary>
        /// This is static and shared by every text cell. When it is true, replacing or disposing a
        /// cell's Font disposes the old one. Set it false if fonts are shared between cells or with
        /// a column.
        /// </summary>
        protected static bool s_DisposeFont = true;

        public static bool DisposeFont {
            get { return s_DisposeFont; }
            set {
                if (s_DisposeFont != value) {
                    s_DisposeFont = value;
                }
            }
        }
        ///<summary>
        ///  This defines the font to be used
        /// for display or editing of the cell
        ///</summary>
        public Font Font {
            get { return m_Font; }
            set {
                if (m_Font != value) {
                    // Assigning the same instance is skipped by the inequality check, so a font is
                    // never disposed and then kept.
                    if (m_Font != null && s_DisposeFont) {
                        m_Font.Dispose();
                    }
                    m_Font = value;
                }
            }
        }

        /// <summary>
        /// Draws the cell with the current text and font used for rendering
        /// </summary>
        /// <param name="gr">Graphics showing the cell</param>
        /// <param name="aBounds">Rectangle for the cell layout</param>
        /// <param name="aForeColor">Foreground color used to draw</param>
        /// <param name="aDataGridColumn">Column owning the cell</param>
        protected internal override void Draw(Graphics gr, Rectangle aBounds, Color aForeColor, DataGridColumn aDataGridColumn) {

            TextWrappingModes eWrappingMode;
            // Font precedence is cell, then column, then a temporary Tahoma 8 regular. The column
            // must be a DataGridTextColumn because its ValueStringFormat is read unconditionally
            // below.
            Font aFontUsed = (this.Font == null) ? (aDataGridColumn as DataGridTextColumn).Font : this.Font;
            bool bReleaseFont = false;
            if (aFontUsed == null) {
                //make sure we have a valid font
                bReleaseFont = true;
                // bReleaseFont marks the font as owned by this call. Only the temporary default is
                // disposed, never the cell's or the column's font.
                aFontUsed = new Font(KDefaultFontName, KDefaultFontSize, KDefaultFontStyle);
            }
            // String.Format treats ValueStringFormat as a composite format. For example, "{0:N2}"
            // turns 3.14159 into "3.14" in the current culture.
            string szText = this.ToString((aDataGridColumn as DataGridTextColumn).ValueStringFormat, null);

            //back of 1 pixel
            aBounds.Inflate(-1, -1);
            SizeF aTextRect = gr.MeasureString(szText, aFontUsed);

            // Get the wrapping mode from the column if it implements IWrappable
            if (aDataGridColumn is IWrappable)
                eWrappingMode = (aDataGridColumn as IWrappable).WrapMode;
            else
                eWrappingMode = TextWrappingModes.WrapNone;

            // Bounds have already been inset by 1 pixel on every side, so 100x20 becomes 98x18.
            // Columns that do not implement IWrappable never wrap.
            TextWrapper.DrawText(gr, aBounds, szText, aFontUsed, 
                aForeColor, aDataGridColumn.Alignment, eWrappingMode,
                aDataGridColumn.Margins);

            if (bReleaseFont) {
                aFontUsed.Dispose();
            }
        }



        #region Duplicate
        private Rectangle Adjust(Rectangle aBounds, Margins aMargins)
        {
            aBounds.X += aMargins.Left;
            aBounds.Y += aMargins.Top;

            aBounds.Inflate(-aMargins.Right, -aMargins.Bottom);

            return aBounds;

        }
        #region IDisposable Members

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool bDisposed;



        /// <summary>
        /// The font is disposed only on an explicit Dispose and only while DisposeFont is true.
        /// </summary>
        protected virtual void Dispose(bool bDisposing) {
            //If you need thread safety, use a lock around these  
            //operations, as well as in your methods that use the resource. 
            if (!bDisposed) {
                if (bDisposing) {
                    //free managed resources
                    if (m_Font != null && s_DisposeFont) {
                        m_Font.Dispose();
                        m_Font = null;
                    }

                }

                bDisposed = true;
            }
        }

        ~DataGridTextCell() {
            Dispose(false);
        }


        #endregion


        /// <summary>
        /// A null provider makes String.Format use the current culture. An empty format gives the
        /// value's plain ToString.
        /// </summary>
        public String ToString(String format, IFormatProvider formatProvider) {
            if (String.Empty.Equals(format))
                return this.ToString();
            return String.Format(formatProvider, format, this.m_Value);
        }

 
        public override string ToString() {
            return this.m_Value.ToString();
        }


        /// <summary>
        /// Performs a duplication of the current cell and returns a new instance as Cell
        /// </summary>
        /// <returns>Duplicated DataGridTextCell</returns>
        internal override DataGridCell Duplicate() {
            // The copy gets its own Font clone, so disposing either cell leaves the other's font
            // usable.
            DataGridTextCell oNewCell = new DataGridTextCell(this.RowNumber, this.ColumnNumber);
            oNewCell.SetValue(this.m_Value);
            if (this.Font != null) {
                oNewCell.Font = (Font)Font.Clone();
            }
            return oNewCell;
        }
        #endregion //Duplicate

        /// <summary>
        /// Only ever widens the column and never narrows it.
        /// </summary>
        public override void FitColumnWidthToContent(Graphics gr, DataGridColumn column, int rowHeight) {

            Font aFontUsed = (this.Font == null) ? (column as DataGridTextColumn).Font : this.Font;
            bool bReleaseFont = false;
            if (aFontUsed == null) {
                //make sure we have a valid font
                bReleaseFont = true;
                aFontUsed = new Font(KDefaultFontName, KDefaultFontSize, KDefaultFontStyle);
            }

            string szText = this.ToString((column as DataGridTextColumn).ValueStringFormat, null);
            SizeF sfMeasure = gr.MeasureString(szText, aFontUsed);

            // The temporary default font is released right after measuring. Only the measured size
            // is used below.
            if (bReleaseFont)
                  aFontUsed.Dispose();

            // The + 2 covers the 1-pixel inset Draw applies on each side. For example, text 37.2
            // wide with margins 2 and 3 needs 38 + 2 + 3 + 2 = 45.
            int nNeeded = (int) Math.Ceiling(sfMeasure.Width)  + column.Margins.Left + column.Margins.Right+2;

            // if the column is smaller, resize it
            if (column.Width < nNeeded) {
                column.Width = nNeeded;
            }
        }
}
}
