/*
 * Paints the data area of a grid and answers layout questions about it. DrawContent fills a cached
 * bitmap with the solid or gradient background, copies it to the output, and then calls DrawGrid.
 * DrawGrid draws column lines and then row lines; these two steps record the first visible column
 * and row in a GridCursor, and one pixel past the last line drawn in a Point. DrawCells starts
 * from that cursor, and ClearFillLastColAndRow fills whatever lies past that point. The selected
 * row and column fields are shared by the selection fill, cell highlighting and the scroll
 * helpers. Hit testing and scroll sizing walk the same column widths and row heights.
 */
using System;
using System.Collections.Generic; 
using System.Drawing;
using System.ComponentModel;
using EvreRex.Common.Layout;
using EvreRex.Common.Drawing;
using EvreRex.Common.TextRenderer;

namespace EvreRex.DataGrid
{
    /// <summary>
    /// Holds the selection indexes and color settings of the cell area, and reads column layout
    /// from the owning grid's current table style.
    /// </summary>
    public class UIControlCells : UIControl
    {

        #region Fields 

        /// <summary>
        /// Supplies the row count, the column count and the cell objects by row and column index.
        /// </summary>
        private IGridCellSource tableInfoProvider;

        /// <summary>
        /// Gives each row's style, which carries its height, and each row's default fore and back
        /// colors.
        /// </summary>
        private RowStyleSource tableDrawer;

        /// <summary>
        /// Owning grid; read for its current table style, its page manager and its grid-wide
        /// selected row index.
        /// </summary>
        private DataGrid grdGrid;

        /// <summary>
        /// The ShouldSerialize methods compare against these defaults and the Reset methods restore
        /// them, so a property is persisted only when it differs from its default.
        /// </summary>
        private static Color DEFAULT_FORECOLOR=Color.FromArgb(39,65,62);
 
        private static Color DEFAULT_GRIDLINE_COLOR=DataGrid.FANCY_LINES_COLOR;
 
        private static Color DEFAULT_BORDER_COLOR=Color.Transparent;
 
        private static Color DEFAULT_SELECTED_FORECOLOR=Color.White;
 
        private static bool DEFAULT_PRESERVE_SELECTION_BORDER=true;
 
        private static Color DEFAULT_SELECTION_COLOR = Color.FromArgb(141, 180, 227);
 
        private Color fForeColor = DEFAULT_FORECOLOR;
 
        private Color fGridLineColor = DEFAULT_GRIDLINE_COLOR;
 
        private Color       fSelectedForeColor = DEFAULT_SELECTED_FORECOLOR;
 
        /// <summary>
        /// Holds four colors; the constructor sets their defaults and subscribes to their changes,
        /// and the setter leaves this instance in place.
        /// </summary>
        private InkColor    fSelectedBackgroundColors = new InkColor();
 
        /// <summary>
        /// Transparent means that no border is drawn around the selection fill.
        /// </summary>
        private Color       fSelectedBorderColor = DEFAULT_BORDER_COLOR;

        /// <summary>
        /// When true, the selection fill is drawn before the grid lines so the lines stay on top of
        /// it; when false, the fill is drawn after the lines and covers them.
        /// </summary>
        private bool        fPreserveSelectionBorder = DEFAULT_PRESERVE_SELECTION_BORDER;

        /// <summary>
        /// -1 means no row is selected; with a selected column this makes the whole column
        /// highlighted in DrawCells.
        /// </summary>
        private int         fSelectedRow = -1;
 
        /// <summary>
        /// -1 means no column is selected; with a matching grid row this makes the whole row
        /// highlighted in DrawCells.
        /// </summary>
        private int         fSelectedColumn = -1;

        #endregion Fields 

        #region Delegates and Events 
 
        /// <summary>
        /// When set, this is called for every painted cell, and its out colors replace the row
        /// colors; it also lets selected cells paint their own back color.
        /// </summary>
        public GatheringCellColorsHandler
            GatheringCellColors;

        /// <summary>
        /// Lets the host supply the fore and back colors of a cell.
        /// </summary>
        public delegate void GatheringCellColorsHandler(DataGridCell aCell, bool bIsSelected, DataGridColumn aColumn, out Color aForeColor, out Color aBackColor);

        #endregion Delegates and Events 

        #region Constructors  

        /// <summary>
        /// The defaults are set before each reset so the stored values and the serialization
        /// defaults agree. The change handler is attached only after the reset, so the initial
        /// color writes are not forwarded through it.
        /// </summary>
        internal UIControlCells(RowStyleSource aTableDrawer, IGridCellSource aTableInfoProvider, DrawingHelper aDrawingHelper, DataGrid aControlAsGrid) : base(aDrawingHelper)
        {
            grdGrid = aControlAsGrid;
            tableDrawer = aTableDrawer;
            tableInfoProvider = aTableInfoProvider;

            // A white color with empty middle colors and equal first and last colors is treated as
            // a solid fill by FillBackground.
            BackgroundColors.SetDefaultValues(Color.White, Color.Empty, Color.Empty, Color.White);
            ResetBackgroundColors();
            SelectedBackgroundColors.SetDefaultValues(DEFAULT_SELECTION_COLOR, Color.Empty, Color.Empty, DEFAULT_SELECTION_COLOR);
            ResetSelectedBackgroundColors();

            SelectedBackgroundColors.PropertyChanged += new PropertyChangedEventHandler(this.SelectedBackgroundColorChange);
        }

        #endregion Constructors 

        #region Properties 

        internal int GetSelectedColumn() => fSelectedColumn;

        /// <summary>
        /// Acts only on a real change: it raises "SelectedColumnIndex", releases the cached image
        /// and marks the control for redraw.
        /// </summary>
        internal void SetSelectedColumn(int aValue)
        {
            if (fSelectedColumn != aValue)
            {
                fSelectedColumn = aValue;
                OnPropertyChanged(new PropertyChangedEventArgs("SelectedColumnIndex"));
                ReleaseCachedImage();
                SetRedrawPending(true);
            }
        }

        internal int GetSelectedRow() => fSelectedRow;

        /// <summary>
        /// Same pattern as SetSelectedColumn, raising "SelectedRowIndex".
        /// </summary>
        internal void SetSelectedRow(int aValue)
        {
            if (fSelectedRow != aValue)
            {
                fSelectedRow = aValue;
                OnPropertyChanged(new PropertyChangedEventArgs("SelectedRowIndex"));
                ReleaseCachedImage();
                SetRedrawPending(true);
            }
        }

        /// <summary>
        /// Used as the text color of highlighted cells when no GatheringCellColors handler is
        /// attached.
        /// </summary>
        public Color SelectedForeColor
        {
            get => fSelectedForeColor;
            set
            {
                if (fSelectedForeColor != value)
                {
                    fSelectedForeColor = value;
                    SetRedrawPending(true);
                    OnPropertyChanged(new PropertyChangedEventArgs("SelectedForeColor"));
                }
            }
        }

        /// <summary>
        /// ShouldSerializeX and ResetX follow the Windows Forms designer convention, which finds
        /// these methods by name to decide persistence and to offer Reset.
        /// </summary>
        protected virtual bool ShouldSerializeSelectedForeColor() => SelectedForeColor != DEFAULT_SELECTED_FORECOLOR;

        protected virtual void ResetSelectedForeColor() => SelectedForeColor = DEFAULT_SELECTED_FORECOLOR;

        /// <summary>
        /// The returned instance is edited in place; changes to its colors come back as
        /// "SelectedBackgroundColors.&lt;name&gt;" notifications.
        /// </summary>
        public virtual InkColor SelectedBackgroundColors
        {
            get => fSelectedBackgroundColors;
            set
            {
            }
        }

        /// <summary>
        /// Returns true if any of the four colors differs from the solid default; for example,
        /// changing only Color2 to red returns true.
        /// </summary>
        protected virtual bool ShouldSerializeSelectedBackgroundColors()
        {
            bool shouldSerializeSelectedBackgroundColors = this.SelectedBackgroundColors.Color1 != DEFAULT_SELECTION_COLOR;
            shouldSerializeSelectedBackgroundColors = shouldSerializeSelectedBackgroundColors || this.SelectedBackgroundColors.Color2 != Color.Empty;
            shouldSerializeSelectedBackgroundColors = shouldSerializeSelectedBackgroundColors || this.SelectedBackgroundColors.Color3 != Color.Empty;
            shouldSerializeSelectedBackgroundColors = shouldSerializeSelectedBackgroundColors || this.SelectedBackgroundColors.Color4 != DEFAULT_SELECTION_COLOR;
            return shouldSerializeSelectedBackgroundColors;
        }

        /// <summary>
        /// Each write happens after the constructor's subscription when called later, so every
        /// changed color can raise its own forwarded notification.
        /// </summary>
        protected virtual void ResetSelectedBackgroundColors()
        {
            this.SelectedBackgroundColors.Color1 = DEFAULT_SELECTION_COLOR;
            this.SelectedBackgroundColors.Color2 = Color.Empty;
            this.SelectedBackgroundColors.Color3 = Color.Empty;
            this.SelectedBackgroundColors.Color4 = DEFAULT_SELECTION_COLOR;
        }

        /// <summary>
        /// Changing this moves the selection fill before or after the grid lines in DrawGrid, so
        /// the cached image is released and a redraw is requested.
        /// </summary>
        public virtual bool PreserveSelectionBorder
        {
            get => fPreserveSelectionBorder;
            set
            {
                if (fPreserveSelectionBorder != value)
                {
                    fPreserveSelectionBorder = value;
                    ReleaseCachedImage();
                    SetRedrawPending(true);
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(PreserveSelectionBorder)));
                }
            }
        }

        protected virtual bool ShouldSerializePreserveSelectionBorder() => PreserveSelectionBorder != DEFAULT_PRESERVE_SELECTION_BORDER;

        protected virtual void ResetPreserveSelectionBorder() => PreserveSelectionBorder = DEFAULT_PRESERVE_SELECTION_BORDER;

        /// <summary>
        /// Compared with Transparent in ClearFillSelectionRegion to decide whether an outline is
        /// drawn.
        /// </summary>
        public Color SelectedBorderColor
        {
            get => fSelectedBorderColor;
            set
            {
                if (fSelectedBorderColor != value)
                {
                    fSelectedBorderColor = value;
                    ReleaseCachedImage();
                    SetRedrawPending(true);
                    OnPropertyChanged(new PropertyChangedEventArgs("SelectedBorderColor"));
                }
            }
        }

        protected virtual bool ShouldSerializeSelectedBorderColor() => SelectedBorderColor != DEFAULT_BORDER_COLOR;

        protected virtual void ResetSelectedBorderColor() => SelectedBorderColor = DEFAULT_BORDER_COLOR;

        /// <summary>
        /// Color of the pen that DrawGrid uses for both column and row lines.
        /// </summary>
        public Color GridLineColor
        {
            get => fGridLineColor;
            set
            {
                if (fGridLineColor != value)
                {
                    fGridLineColor = value;
                    SetRedrawPending(true);
                    OnPropertyChanged(new PropertyChangedEventArgs("GridLineColor"));
                }
            }
        }

        protected virtual bool ShouldSerializeGridLineColor() => GridLineColor != DEFAULT_GRIDLINE_COLOR;

        protected virtual void ResetGridLineColor() => GridLineColor = DEFAULT_GRIDLINE_COLOR;

        /// <summary>
        /// Default text color of cells; PaintCell falls back to it when the chosen fore color is
        /// Transparent.
        /// </summary>
        public virtual Color ForeColor
        {
            get => fForeColor;
            set
            {
                if (fForeColor != value)
                {
                    fForeColor = value;
                    SetRedrawPending(true);
                    OnPropertyChanged(new PropertyChangedEventArgs("ForeColor"));
                }
            }
        }

        protected virtual bool ShouldSerializeForeColor() => ForeColor != DEFAULT_FORECOLOR;

        protected virtual void ResetForeColor() => ForeColor = DEFAULT_FORECOLOR;

        /// <summary>
        /// Mirrors the white solid defaults that the constructor passes to
        /// BackgroundColors.SetDefaultValues.
        /// </summary>
        protected override bool ShouldSerializeBackgroundColors()
        {
            bool shouldSerializeBackgroundColors = this.BackgroundColors.Color1 != System.Drawing.Color.White;
            shouldSerializeBackgroundColors = shouldSerializeBackgroundColors || this.BackgroundColors.Color2 != System.Drawing.Color.Empty;
            shouldSerializeBackgroundColors = shouldSerializeBackgroundColors || this.BackgroundColors.Color3 != System.Drawing.Color.Empty;
            shouldSerializeBackgroundColors = shouldSerializeBackgroundColors || this.BackgroundColors.Color4 != System.Drawing.Color.White;
            return shouldSerializeBackgroundColors;
        }

        protected override void ResetBackgroundColors()
        {
            this.BackgroundColors.Color1 = System.Drawing.Color.White;
            this.BackgroundColors.Color2 = System.Drawing.Color.Empty;
            this.BackgroundColors.Color3 = System.Drawing.Color.Empty;
            this.BackgroundColors.Color4 = System.Drawing.Color.White;
        }

        #endregion Properties 

        #region Methods 

        /// <summary>
        /// Forwards a change in SelectedBackgroundColors under a prefixed name; for example, a
        /// Color1 change is raised as "SelectedBackgroundColors.Color1".
        /// </summary>
        private void SelectedBackgroundColorChange(object sender, PropertyChangedEventArgs e)
            => OnPropertyChanged(new PropertyChangedEventArgs("SelectedBackgroundColors." + e.PropertyName));

        /// <summary>
        /// The base content is drawn first. Nothing more is drawn when the bounds have zero width
        /// or height, because a Bitmap cannot be created with a zero dimension.
        /// </summary>
        internal override void DrawContent(System.Drawing.Graphics aOutputGraphics, System.Drawing.Point aLocation)
        {
            base.DrawContent(aOutputGraphics, aLocation);
            System.Drawing.Rectangle rctTableScrapLayout = GetBounds();
            if (rctTableScrapLayout.Width > 0 &&
                GetBounds().Height > 0)
            {
                // The bitmap is created only when none exists, sized to the current bounds.
                if (cachedImage == null)
                    cachedImage = new Bitmap(GetBounds().Width, GetBounds().Height);

                Rectangle rctSource = new Rectangle(0, 0, cachedImage.Width, cachedImage.Height);
                // The background is refilled into the bitmap on every draw, and the bitmap's
                // Graphics is disposed right after.
                using (Graphics gBackground = Graphics.FromImage(cachedImage))
                    FillBackground(gBackground, rctSource);

                aOutputGraphics.DrawImage(cachedImage,
                    GetBounds(), rctSource, GraphicsUnit.Pixel);

                // Lines, selection and cells are drawn directly on the output, over the copied
                // background, not into the bitmap.
                this.DrawGrid(aOutputGraphics, GetBounds(), aLocation);

                // With paging on, the pager is refreshed after every paint of the cell area.
                if (grdGrid.PageManager.PagingEnabled)
                {
                    this.grdGrid.UpdatePager();
                }
            }
        }

        /// <summary>
        /// Draws nothing without a table style that has columns, or without a row style source. The
        /// order of steps matters: the line passes fill in the cursor and end point that DrawCells
        /// and ClearFillLastColAndRow read, and the filler is drawn last so it covers anything past
        /// the final row and column.
        /// </summary>
        private void DrawGrid(System.Drawing.Graphics aOutputGraphics, System.Drawing.Rectangle aDestRectangle, System.Drawing.Point aLocation)
        {
            // Bail if the current table style is null or empty
            if ((grdGrid.CurrentTableStyle == null) || (grdGrid.CurrentTableStyle.GridColumnStyles == null) ||
                (grdGrid.CurrentTableStyle.GridColumnStyles.Count == 0) ||
                (tableDrawer == null))
            {
                return;
            }

            // The (-1,-1) shift puts each line on the last pixel of its column or row. With widths
            // 50 and 30 and no scroll, the lines land at x = 49 and x = 79, and PaintCell's
            // one-pixel inset then fills x = 0 to 48 for the first cell.
            System.Drawing.Point p = new System.Drawing.Point(-1, -1);
            // Only the horizontal scroll offset is applied here, because this Y is used as the top
            // of the full-height column lines; DrawRowLines recomputes Y with the vertical offset.
            System.Drawing.Point ptCell = new System.Drawing.Point(aDestRectangle.X - aLocation.X + p.X, aDestRectangle.Y + p.Y);

            System.Drawing.Point pPosLastCol = new System.Drawing.Point(-1, -1);
            // Receives the first visible column and row indexes and their origins; -1 marks "not
            // found yet" for the line passes.
            GridCursor cvPosLastCol = new GridCursor();

            cvPosLastCol.GetState().SetRowIndex(-1);
            cvPosLastCol.GetState().SetColumnIndex(-1);

            // Graphics.Clip returns a copy, so the caller's clip is saved here, drawing is
            // narrowed to the destination rectangle, and the saved copy is restored at the end.
            Region rcc = aOutputGraphics.Clip;
            Region localRegion = new Region(aDestRectangle);
            localRegion.Intersect(rcc);
            aOutputGraphics.Clip = localRegion;

            // With PreserveSelectionBorder set, the fill is drawn first so the grid lines are
            // drawn over it.
            if (PreserveSelectionBorder)
            {
                ClearFillSelectionRegion(aOutputGraphics, aDestRectangle, aLocation);
            }

            using (Pen wPen = new Pen(GridLineColor))
            {
                DrawColumnLines(aOutputGraphics, wPen, aDestRectangle, ptCell, ref cvPosLastCol, ref pPosLastCol);

                DrawRowLines(aOutputGraphics, wPen, aDestRectangle, ref cvPosLastCol, ptCell, ref pPosLastCol, p, aLocation);
            }

            if (!PreserveSelectionBorder)
            {
                ClearFillSelectionRegion(aOutputGraphics, aDestRectangle, aLocation);
            }

            // Cells start at the first visible row and column recorded by the two line passes.
            DrawCells(aOutputGraphics, ref cvPosLastCol, aDestRectangle);

            ClearFillLastColAndRow(aOutputGraphics, aDestRectangle, pPosLastCol);

            // The intersected region is released, then the saved caller clip is put back and its
            // copy released.
            localRegion.Dispose();
            aOutputGraphics.ResetClip();
            aOutputGraphics.Clip = rcc;
            rcc.Dispose();
        }

        /// <summary>
        /// Adds each column's width to ptCell.X, a copy, so the caller's point is unchanged.
        /// Columns whose right edge is at or before the left bound are scrolled off and skipped.
        /// The first column whose edge falls inside the bounds is recorded with its left X, which
        /// can be left of the bound when the column is partly hidden. For example, with X = 0,
        /// scroll 60 and widths 50 and 30, the start is -61, column 0 ends at -11 and is skipped,
        /// and column 1 ends at 19 with its origin at -11.
        /// </summary>
        private void DrawColumnLines(System.Drawing.Graphics aOutputGraphics, System.Drawing.Pen pen, System.Drawing.Rectangle aDestRectangle, System.Drawing.Point ptCell, ref GridCursor cvPosLastCol, ref System.Drawing.Point pPosLastCol)
        {
            DataGridColumn CurCol = null;
            for (int x = 0; x < grdGrid.CurrentTableStyle.GridColumnStyles.Count; x++)
            {
                CurCol = grdGrid.CurrentTableStyle.GridColumnStyles[x];
                if (CurCol != null)
                {
                    // Null column styles are skipped without advancing X.
                    ptCell.X += CurCol.Width;
                    if (ptCell.X > aDestRectangle.X &&
                        ptCell.X <= aDestRectangle.X + aDestRectangle.Width)
                    {
                        if (cvPosLastCol.GetState().GetColumnIndex() == -1)
                        {
                            cvPosLastCol.GetState().SetColumnIndex(x);
                            cvPosLastCol.SetColumnWidth(CurCol.Width);
                            cvPosLastCol.SetColumnX(ptCell.X - CurCol.Width);
                        }
                        aOutputGraphics.DrawLine(pen, ptCell.X,
                                     ptCell.Y, ptCell.X,
                                    ptCell.Y + aDestRectangle.Height);
                        // Marks the first pixel right of the last line drawn, where
                        // ClearFillLastColAndRow starts its filler.
                        pPosLastCol.X = ptCell.X + 1;
                    }
                    else if (ptCell.X > aDestRectangle.X + aDestRectangle.Width)
                    {
                        // A column edge beyond the right bound means the columns fill the width,
                        // so no right-hand filler is drawn and the scan stops.
                        pPosLastCol.X = -1;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Works like DrawColumnLines but vertically, using row heights from tableDrawer. X is
        /// reset to the left bound minus one without the horizontal scroll, so each row line spans
        /// the full destination width. The vertical scroll offset is subtracted from Y here.
        /// </summary>
        private void DrawRowLines(System.Drawing.Graphics aOutputGraphics, System.Drawing.Pen pen, System.Drawing.Rectangle aDestRectangle, ref GridCursor cvPosLastCol, System.Drawing.Point ptCell, ref System.Drawing.Point pPosLastCol, System.Drawing.Point p, System.Drawing.Point aLocation)
        {
            ptCell.X = aDestRectangle.X + p.X;
            ptCell.Y = aDestRectangle.Y - aLocation.Y + p.Y;
            DataGridRowStyle wCurRow = null;
            int iRowCount = tableInfoProvider.RowCount();
            for (int i = 0; i < iRowCount; i++)
            {
                wCurRow = tableDrawer.GetRowStyle(i);
                // Rows without a style are skipped and do not advance Y.
                if (wCurRow != null)
                {
                    ptCell.Y += wCurRow.Height;
                    if (ptCell.Y > aDestRectangle.Y &&
                    ptCell.Y <= aDestRectangle.Y + aDestRectangle.Height)
                    {
                        if (cvPosLastCol.GetState().GetRowIndex() == -1)
                        {
                            cvPosLastCol.GetState().SetRowIndex(i);
                            cvPosLastCol.SetRowHeight(wCurRow.Height);
                            cvPosLastCol.SetRowY(ptCell.Y - wCurRow.Height);
                        }
                        aOutputGraphics.DrawLine(pen,
                                    ptCell.X, ptCell.Y, ptCell.X + aDestRectangle.Width,
                                    ptCell.Y);
                        // Marks the first pixel below the last row line; -1, set in the next
                        // branch, means the rows reach past the bottom and no bottom filler is
                        // needed.
                        pPosLastCol.Y = ptCell.Y + 1;
                    }
                    else if (ptCell.Y > aDestRectangle.Y + aDestRectangle.Height)
                    {
                        pPosLastCol.Y = -1;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Converts a row index on the current page into an index over all rows. For example, page
        /// 2 with 25 rows per page and row 3 gives 53. Without paging the index is returned
        /// unchanged.
        /// </summary>
        private int GetAbsoluteRowIndex(int iRow)
        {
            if (!(grdGrid.PageManager.PagingEnabled))
                return iRow;
            else
                return (grdGrid.PageManager.CurrentPage * grdGrid.PageManager.NumberOfRowsPerPage) + iRow;
        }

        /// <summary>
        /// Walks rows from the first visible one, and within each row walks columns from the first
        /// visible one, advancing a running origin that starts at the cursor's recorded X and Y.
        /// </summary>
        private void DrawCells(System.Drawing.Graphics aOutputGraphics, ref GridCursor cvPosLastCol, System.Drawing.Rectangle aDestRectangle)
        {
            int iRowCount = tableInfoProvider.RowCount();

            DataGridRowStyle CurRow;
            DataGridColumn wCurCol;
            System.Drawing.Point tbPos = new System.Drawing.Point(cvPosLastCol.GetColumnX(), cvPosLastCol.GetRowY());
            for (int i = cvPosLastCol.GetState().GetRowIndex(); i < iRowCount; i++)
            {
                CurRow = tableDrawer.GetRowStyle(i);
                if (CurRow != null)
                {
                    // Transparent means "not supplied", so a row without its own colors gets no
                    // back fill and the default fore color in PaintCell.
                    Color foreColor = Color.Transparent, backColor = Color.Transparent;
                    tableDrawer.GetRowColors(i, ref foreColor, ref backColor);

                    int j = cvPosLastCol.GetState().GetColumnIndex();
                    for (; j < grdGrid.CurrentTableStyle.GridColumnStyles.Count; j++)
                    {

                        wCurCol = grdGrid.CurrentTableStyle.GridColumnStyles[j];
                        // Null or zero-width columns are neither painted nor given any space.
                        if (wCurCol != null && wCurCol.Width > 0)
                        {
                            Rectangle rctCell = new Rectangle(tbPos.X, tbPos.Y, wCurCol.Width, CurRow.Height);

                            // The rectangle is built before this check, but painting stops once a
                            // cell would start right of the bounds.
                            if (tbPos.X > aDestRectangle.X + aDestRectangle.Width) break;
                            //Bail if we don't have a cell for this colume/row
                            if (i >= 0 && j >= 0 && tableInfoProvider != null &&
                                i < iRowCount && j < tableInfoProvider.ColumnCount())
                            {
                                DataGridCell cellToPaint = tableInfoProvider.GetCell(i, j);
                                // A cell is highlighted in three cases. In the first, its column
                                // is the selected one and the grid's selected row equals this
                                // row's absolute index. In the second, its column is selected and
                                // no row is selected, which highlights the whole column. In the
                                // third, no column is selected and the row matches, which
                                // highlights the whole row.
                                bool bSeted =
                                    ((fSelectedColumn == j) && (grdGrid.SelectedRowIndex == GetAbsoluteRowIndex(i))) ||
                                        ((fSelectedColumn == j) && (GetSelectedRow() == -1))
                                     || (fSelectedColumn == -1) && (grdGrid.SelectedRowIndex == GetAbsoluteRowIndex(i));

                                PaintCell(aOutputGraphics, rctCell, cellToPaint, wCurCol, foreColor, backColor, bSeted);

                            } // end if

                            tbPos.X += wCurCol.Width;

                        }
                    }

                    // The check uses the top of the row just painted, so painting stops after the
                    // first row that starts below the bounds; clipping hides what falls outside.
                    if (tbPos.Y > aDestRectangle.Y + aDestRectangle.Height) break;

                    // Each new row starts again at the first visible column's X.
                    tbPos.X = cvPosLastCol.GetColumnX();
                    tbPos.Y += CurRow.Height;

                }
            }
        }

        /// <summary>
        /// Moves the origin by the left and top margins; Inflate with negative values then shifts X
        /// and Y again and shrinks the size twice. For example, (0,0,100,40) with margins left 2,
        /// top 3, right 4 and bottom 5 becomes (6,8,92,30).
        /// </summary>
        private Rectangle DisplaceRectangle(Rectangle source, Common.Layout.Margins margins)
        {
            source.X += margins.Left;
            source.Y += margins.Top;
            source.Inflate(-margins.Right, -margins.Bottom);
            return source;
        }

        /// <summary>
        /// A null cell paints nothing. The fill area is inset one pixel on the left and top and
        /// shrunk by one pixel, so it covers only the interior between grid lines.
        /// </summary>
        private void PaintCell(Graphics aOutputGraphics, Rectangle rctCell, DataGridCell cellToPaint, DataGridColumn columnStyle, Color foreColor, Color backColor, bool isSelected)
        {

            if (cellToPaint == null) return;
            Region prc = aOutputGraphics.Clip;

            Rectangle ctfCrect = rctCell;
            ctfCrect.Offset(1, 1);
            ctfCrect.Width -= 1;
            ctfCrect.Height -= 1;

            // The selected fore color is set before the handler runs; a handler's out values
            // replace both colors.
            if (isSelected)
                foreColor = SelectedForeColor;

            if (GatheringCellColors != null)
                GatheringCellColors(cellToPaint, isSelected, columnStyle, out foreColor, out backColor);

            // The clip is narrowed to the cell interior, intersected with the current clip, so the
            // cell's own drawing cannot spill into neighbors or past the grid bounds.
            Region prcInt = new Region(ctfCrect);
            prcInt.Intersect(prc);
            aOutputGraphics.Clip = prcInt;

            // Without a handler, selected cells are not back-filled, so the selection fill drawn
            // in ClearFillSelectionRegion stays visible.
            if (!Color.Transparent.Equals(backColor) &&
            (GatheringCellColors != null || !isSelected))
                using (SolidBrush b = new SolidBrush(backColor))
                    aOutputGraphics.FillRectangle(b, ctfCrect);

            // Text color priority: the selected fore color for a selected cell when there is no
            // handler, otherwise the chosen fore color unless it is Transparent, and finally
            // ForeColor.
            Color InforeColor = ForeColor;
            if (isSelected && GatheringCellColors == null)
                InforeColor = fSelectedForeColor;
            else if (!Color.Transparent.Equals(foreColor))
                InforeColor = foreColor;

            // The cell receives its full rectangle, not the inset one; the clip set above limits
            // what shows.
            cellToPaint.Draw(aOutputGraphics, rctCell, InforeColor, columnStyle);

            prcInt.Dispose();

            // Restores the clip saved at entry, then disposes that saved copy.
            aOutputGraphics.ResetClip();
            aOutputGraphics.Clip = prc;
            prc.Dispose();
        }

        /// <summary>
        /// An empty format skips formatting. A format string that string.Format rejects, such as
        /// "{0" with no closing brace, falls back to the value's own ToString.
        /// </summary>
        private static string GetCellString(string format, object value)
        {
            if (!string.Empty.Equals(format))
                try
                {
                    return string.Format(format, value);
                }
                catch (FormatException)
                {
                }

            return value.ToString();
        }

        /// <summary>
        /// Wrap mode and value format come from the column cast to IWrappable, and the cell is
        /// turned into text with that format and the current culture.
        /// </summary>
        private void DrawString(System.Drawing.Graphics aOutputGraphics, DataGridColumn columnStyle, DataGridCell celda, Font font, Rectangle rc, Color aColor)
        {
            TextWrappingModes textWrapping = (columnStyle as IWrappable).WrapMode;
            string cellString = (celda as System.IFormattable).
                ToString((columnStyle as IWrappable).ValueStringFormat, null);

            if (textWrapping == TextWrappingModes.OnNaturalBreaks)
            {
                SizeF TextSize = aOutputGraphics.MeasureString(cellString, font);
                // Text too wide for the cell is cut one character at a time until the prefix plus
                // a suffix from resources reaches the width. The last character is then dropped
                // and the suffix appended. For example, with width 60 and a suffix 10 wide, a
                // 5-character prefix measuring 52 gives 62 >= 60, so 4 characters plus the suffix
                // are kept.
                if (TextSize.Width > rc.Width)
                {
                    string postfix = ResourceStrings.GetString(2062712320);
                    SizeF postfixSize = aOutputGraphics.MeasureString(postfix, font);
                    for (int i = 0; i < cellString.Length; i++)
                    {
                        string constSubString = cellString.Substring(0, i + 1);
                        TextSize = aOutputGraphics.MeasureString(constSubString, font);
                        if (TextSize.Width + postfixSize.Width >= rc.Width)
                        {
                            cellString = constSubString.Remove(i, 1);
                            cellString += postfix;
                            break;
                        }
                    }
                }
                DrawWrappedString(aOutputGraphics, rc, cellString, font, aColor, columnStyle.Alignment);
            }
            else if (textWrapping == TextWrappingModes.SingleLineWorldWrap)
            {
                using (StringFormat stringFormat = UIControl.CreateStringFormat(columnStyle.Alignment))
                {
                    // Shrinks the text area by one pixel on each side.
                    rc.Inflate(-1, 0);
                    // Centered or far-aligned text that does not fit is switched to near
                    // alignment, so its start stays visible instead of both ends being cut.
                    if (stringFormat.Alignment != StringAlignment.Near)
                    {
                        if (aOutputGraphics.MeasureString(cellString, font).Width >= rc.Width)
                        {
                            stringFormat.Alignment = StringAlignment.Near;
                        }
                    }
                    using (SolidBrush solidBrush = new SolidBrush(aColor))
                        aOutputGraphics.DrawString(cellString, font, solidBrush, (RectangleF)rc, stringFormat);

                }
            }
            else
            {
                // In the remaining wrap mode the text is shifted one pixel right and then wrapped.
                rc.X += 1;
                DrawWrappedString(aOutputGraphics, rc, cellString, font, aColor, columnStyle.Alignment);
            }
        }

        /// <summary>
        /// Fills the last col and row.
        /// </summary>
        /// <param name="aOutputGraphics">A output graphics.</param>
        /// <param name="aDestRectangle">A dest rectangle.</param>
        /// <param name="pPosLastCol">Position of the p pos last col.</param>
        private void ClearFillLastColAndRow(System.Drawing.Graphics aOutputGraphics, System.Drawing.Rectangle aDestRectangle, System.Drawing.Point pPosLastCol)
        {
            // The filler is a fixed Gainsboro. The bottom part runs from one pixel below the last
            // row line to the bottom bound. For example, with Y = 0, height 200 and the last line
            // at 149, it starts at 150 with height 50. A -1 coordinate skips that part.
            System.Drawing.Color clr = System.Drawing.Color.Gainsboro;
            if (pPosLastCol.Y >= 0)
            {
                Rectangle rc = new Rectangle(aDestRectangle.X, pPosLastCol.Y,
                    aDestRectangle.Width, aDestRectangle.Height + aDestRectangle.Y - pPosLastCol.Y);
                using (System.Drawing.SolidBrush ndbrush = new System.Drawing.SolidBrush(clr))
                    aOutputGraphics.FillRectangle(ndbrush, rc);
            }
            // The right part spans the full height from one pixel right of the last column line to
            // the right bound, so it overlaps the bottom part in the corner.
            if (pPosLastCol.X >= 0)
            {
                Rectangle rc = new Rectangle(pPosLastCol.X, aDestRectangle.Y,
                    aDestRectangle.Width + aDestRectangle.X - pPosLastCol.X, aDestRectangle.Height);
                using (System.Drawing.SolidBrush ndbrush = new System.Drawing.SolidBrush(clr))
                    aOutputGraphics.FillRectangle(ndbrush, rc);
            }
        }

        /// <summary>
        /// Nothing is drawn without columns, with selection indexes outside their ranges, or, under
        /// paging, when the selection is on another page.
        /// </summary>
        private void ClearFillSelectionRegion(System.Drawing.Graphics aOutputGraphics, System.Drawing.Rectangle aDestRectangle, System.Drawing.Point aLocation)
        {
            if (grdGrid.CurrentTableStyle == null ||
    (grdGrid.CurrentTableStyle.GridColumnStyles == null) ||
    (grdGrid.CurrentTableStyle.GridColumnStyles.Count == 0) ||
    (fSelectedColumn < -1) || (fSelectedColumn >= grdGrid.CurrentTableStyle.GridColumnStyles.Count) ||
    (GetSelectedRow() < -1) || (GetSelectedRow() >= tableInfoProvider.RowCount()) ||
    ((grdGrid.PageManager.PagingEnabled) && (!IsSelectionOnCurrentPage())))
            {
                return;
            }
            Rectangle rc = SelectionRectangle(aLocation);
            if (rc.Equals(Rectangle.Empty))
                return;

            // Only the top edge is trimmed to the visible area; a selection ending above the top
            // is skipped, and the graphics clip handles the other edges.
            int iRealTop = aDestRectangle.Y;
            int iRealBottom;
            if (rc.Y < iRealTop)
            {
                iRealBottom = rc.Y + rc.Height - iRealTop;
                if (iRealBottom <= 0)
                    return;
                rc.Y = iRealTop;
                rc.Height = iRealBottom;
            }

            // Uses the same rule as FillBackground: empty middle colors with equal first and last
            // colors give a solid fill, and anything else gives a gradient.
            if (((SelectedBackgroundColors.Color2.Equals(System.Drawing.Color.Empty)) &&
                (SelectedBackgroundColors.Color3.Equals(System.Drawing.Color.Empty))) && (SelectedBackgroundColors.Color1.Equals(SelectedBackgroundColors.Color4)))
            {
                using (SolidBrush wBrush = new SolidBrush(SelectedBackgroundColors.Color1))
                    aOutputGraphics.FillRectangle(wBrush, rc);
            }
            else
            {
                GradientRenderer.PaintGradient(aOutputGraphics, rc, SelectedBackgroundColors);
            }
            if (Color.Transparent != this.fSelectedBorderColor)
            {
                // DrawRectangle with a one-pixel pen covers width + 1 pixels, so the size is
                // reduced to keep the outline inside the fill.
                rc.Width -= 1;
                rc.Height -= 1;
                using (Pen blackPen = new Pen(SelectedBorderColor))
                    aOutputGraphics.DrawRectangle(blackPen, rc);
            }
        }

        /// <summary>
        /// Fills solid when both middle colors are empty and the first equals the last; otherwise
        /// GradientRenderer paints all four colors.
        /// </summary>
        private void FillBackground(System.Drawing.Graphics gp, System.Drawing.Rectangle rc)
        {
            if (((BackgroundColors.Color2.Equals(System.Drawing.Color.Empty)) &&
                (BackgroundColors.Color3.Equals(System.Drawing.Color.Empty))) && (BackgroundColors.Color1.Equals(BackgroundColors.Color4)))
            {
                using (SolidBrush brushSimpleColor = new SolidBrush(BackgroundColors.Color1))
                    gp.FillRectangle(brushSimpleColor, rc);
            }
            else
            {
                GradientRenderer.PaintGradient(gp, rc, BackgroundColors);
            }
        }

        /// <summary>
        /// Hit-tests a point given in the same coordinates as the bounds, after the scroll offset
        /// is subtracted. With the left bound at 10, no scroll, widths 50 and 30 and x = 70, column
        /// 0 ends at 60, so column 1 is chosen with X = 60 and width 30, which becomes 29 after the
        /// one-pixel shrink. A point right of or below every cell leaves its index at -1, and that
        /// index is passed on as is.
        /// </summary>
        internal DataGridCell GetCellAt(int x, int y, out Rectangle cellBounds, Point aLocation)
        {
            cellBounds = new Rectangle();
            if (grdGrid.CurrentTableStyle == null ||
                (grdGrid.CurrentTableStyle.GridColumnStyles == null) ||
                (grdGrid.CurrentTableStyle.GridColumnStyles.Count == 0))
            {
                return null;
            }

            int iLeft = GetBounds().X - aLocation.X;
            int iTop = GetBounds().Y - aLocation.Y;
            int iColumn = -1;
            int iRow = -1;

            DataGridColumn wCurCol = null;
            for (int j = 0; j < grdGrid.CurrentTableStyle.GridColumnStyles.Count; j++)
            {
                wCurCol = grdGrid.CurrentTableStyle.GridColumnStyles[j];
                if (iLeft + wCurCol.Width > x)
                {
                    iColumn = j;
                    break;
                }
                iLeft += wCurCol.Width;
            }
            cellBounds.X = iLeft;
            cellBounds.Width = wCurCol.Width;

            int iRowCount = tableInfoProvider.RowCount();
            DataGridRowStyle wCurRow;
            int i = 0;
            // The row loop reads at least one row style before checking the row count.
            do
            {
                wCurRow = tableDrawer.GetRowStyle(i);
                if (iTop + wCurRow.Height > y)
                {
                    iRow = i;
                    break;
                }
                iTop += wCurRow.Height;
                i++;
            } while (i < iRowCount);

            cellBounds.Y = iTop;
            cellBounds.Height = wCurRow.Height;
            // Shrinks the bounds by one pixel to match the cell interior drawn between grid lines.
            cellBounds.Width -= 1;
            cellBounds.Height -= 1;
            return tableInfoProvider.GetCell(iRow, iColumn);
        }

        /// <summary>
        /// Reports false when neither a row nor a column is selected. A page holds rows page * n up
        /// to but not including (page + 1) * n; with page 1 and 20 rows per page that is rows 20 to
        /// 39, so row 45 gives false. A column-only selection, with row -1, counts as on the page.
        /// </summary>
        private bool IsSelectionOnCurrentPage()
        {
            if (grdGrid.SelectedColumnIndex == -1 && grdGrid.SelectedRowIndex == -1)
                return false;

            int iFirstRowOnPage = grdGrid.PageManager.CurrentPage * grdGrid.PageManager.NumberOfRowsPerPage;
            int iFirstRowOnNextPage = (grdGrid.PageManager.CurrentPage + 1) * grdGrid.PageManager.NumberOfRowsPerPage;
            if ((grdGrid.SelectedRowIndex > -1 && grdGrid.SelectedRowIndex < iFirstRowOnPage) ||
                grdGrid.SelectedRowIndex >= iFirstRowOnNextPage)
                return false;

            return true;
        }

        /// <summary>
        /// Returns an on-screen rectangle with the scroll offset removed. A -1 column with a row
        /// gives a full-width row, and a -1 row with a column gives a full-height column. With
        /// widths 50 and 30 and no scroll, column 1 gives X = 50 and width 29 after the shrink. The
        /// guard checks the stored selection fields as well as the arguments.
        /// </summary>
        private Rectangle GetCellRectangle(int iRow, int iColumn, Point aLocation)
        {
            if (grdGrid.CurrentTableStyle == null ||
                (grdGrid.CurrentTableStyle.GridColumnStyles == null) ||
                (grdGrid.CurrentTableStyle.GridColumnStyles.Count == 0) ||
                (fSelectedColumn < -1) || (fSelectedColumn >= grdGrid.CurrentTableStyle.GridColumnStyles.Count) ||
                (GetSelectedRow() < -1) || (GetSelectedRow() >= tableInfoProvider.RowCount()) ||
                (iColumn == -1 && iRow == -1))
            {
                return Rectangle.Empty;
            }

            int iX = GetBounds().X - aLocation.X;
            int iY = GetBounds().Y - aLocation.Y;
            int iWidth = 0;
            int iHeight = 0;

            if (iColumn == -1 && iRow >= 0)
            {
                iWidth = GetTotalColumnsWidth();
            }
            else
            {
                for (int j = 0; j <= iColumn; j++)
                {
                    DataGridColumn wCurCol = grdGrid.CurrentTableStyle.GridColumnStyles[j];
                    if (j < iColumn)
                        iX += wCurCol.Width;
                    else
                        iWidth = wCurCol.Width;
                }
            }

            if (iColumn >= 0 && iRow == -1)
            {
                iHeight = GetTotalRowsHeight();
            }
            else
            {
                for (int i = 0; i <= iRow; i++)
                {
                    DataGridRowStyle wCurRow = tableDrawer.GetRowStyle(i);
                    if (i < iRow)
                        iY += wCurRow.Height;
                    else
                        iHeight = wCurRow.Height;
                }
            }

            iWidth--;
            iHeight--;
            return new Rectangle(iX, iY, iWidth, iHeight);
        }

        /// <summary>
        /// Gives an empty rectangle when paging hides the selection; otherwise it returns the
        /// rectangle of the stored row and column.
        /// </summary>
        private Rectangle SelectionRectangle(Point aLocation)
        {
            if (grdGrid.PageManager.PagingEnabled && !IsSelectionOnCurrentPage())
                return Rectangle.Empty;

            return GetCellRectangle(GetSelectedRow(), fSelectedColumn, aLocation);
        }

        /// <summary>
        /// Sums the widths of the non-null columns; it is 0 when there is no table style.
        /// </summary>
        internal int GetTotalColumnsWidth()
        {
            if (grdGrid.CurrentTableStyle == null || grdGrid.CurrentTableStyle.GridColumnStyles == null)
                return 0;

            int iWidth = 0;
            for (int j = 0; j < grdGrid.CurrentTableStyle.GridColumnStyles.Count; j++)
            {
                if (grdGrid.CurrentTableStyle.GridColumnStyles[j] != null)
                    iWidth += grdGrid.CurrentTableStyle.GridColumnStyles[j].Width;
            }
            return iWidth;
        }

        /// <summary>
        /// Adds the height of every row reported by the cell source.
        /// </summary>
        internal int GetTotalRowsHeight()
        {
            int iHeight = 0;
            int iRowCount = tableInfoProvider.RowCount();
            for (int i = 0; i < iRowCount; i++)
            {
                DataGridRowStyle wCurRow = tableDrawer.GetRowStyle(i);
                iHeight += wCurRow.Height;
            }
            return iHeight;
        }

        /// <summary>
        /// Scroll extent is content plus extra minus view, clamped at zero. For example, a view 300
        /// wide with columns totaling 450 and an extra 20 gives 170, while a view 500 wide gives 0.
        /// </summary>
        internal Size ComputeScrollSize(Rectangle aViewRectangle, Size aExtra)
        {
            Size scrollSize = new Size();
            int iTotalWidth = GetTotalColumnsWidth();
            int iTotalHeight = GetTotalRowsHeight();

            if (aViewRectangle.Width < iTotalWidth + aExtra.Width)
                scrollSize.Width = iTotalWidth - aViewRectangle.Width + aExtra.Width;
            else
                scrollSize.Width = 0;

            if (aViewRectangle.Height < iTotalHeight + aExtra.Height)
                scrollSize.Height = iTotalHeight - aViewRectangle.Height + aExtra.Height;
            else
                scrollSize.Height = 0;

            return scrollSize;
        }

        /// <summary>
        /// Empty text or a non-positive width draws nothing. Lines are wrapped to the rectangle
        /// width, and the block height is the tallest line times the line count.
        /// </summary>
        private void DrawWrappedString(Graphics aOutputGraphics, Rectangle rc, string text, Font font, Color aColor, Alignment alignment)
        {
            if (text == null || text.Length == 0 || rc.Width <= 0)
                return;

            using (StringFormat stringFormat = UIControl.CreateStringFormat(alignment))
            using (SolidBrush solidBrush = new SolidBrush(aColor))
            {
                string[] lines = TextWrapper.WrapText(aOutputGraphics, font, text, rc.Width,
                    new string[] { ResourceStrings.GetString(2062712330) });

                float fMaxWidth = 0f;
                float fLineHeight = 0f;
                for (int i = 0; i < lines.Length; i++)
                {
                    SizeF lineSize = aOutputGraphics.MeasureString(lines[i], font);
                    if (fMaxWidth < lineSize.Width)
                        fMaxWidth = lineSize.Width;
                    if (fLineHeight < lineSize.Height)
                        fLineHeight = lineSize.Height;
                }
                SizeF textSize = new SizeF(fMaxWidth, fLineHeight * lines.Length);

                int iX = rc.X;
                int iY = rc.Y;
                // Center or far vertical alignment moves the block's top. Text taller than the
                // cell gives a negative shift: a height of 40 with three 16-pixel lines gives (40
                // - 48) / 2 = -4 when centered.
                if (stringFormat.LineAlignment != StringAlignment.Near)
                {
                    if (stringFormat.LineAlignment == StringAlignment.Center)
                        iY += (int)((rc.Height - textSize.Height) / 2f);
                    else
                        iY += (int)(rc.Height - textSize.Height);
                }

                // Each line gets a full-width strip one line high, so horizontal alignment comes
                // from stringFormat.
                Rectangle rctLine = new Rectangle(iX, iY, rc.Width, (int)fLineHeight);
                for (int i = 0; i < lines.Length; i++)
                {
                    aOutputGraphics.DrawString(lines[i], font, solidBrush, (RectangleF)rctLine, stringFormat);
                    rctLine.Y += (int)fLineHeight;
                }
            }
        }

        /// <summary>
        /// Returns a scroll location adjusted so the cell becomes visible. Vertical adjustment
        /// applies when a row is given and horizontal adjustment when a column is given. For
        /// example, with the bounds' bottom at 200 and the cell's bottom at 230, the location moves
        /// down by 30.
        /// </summary>
        internal Point GetScrollOffsetForCell(int iRow, int iColumn, Point aLocation)
        {
            Point offset = aLocation;
            Rectangle rctCell = GetCellRectangle(iRow, iColumn, aLocation);

            if ((iColumn == -1 && iRow > -1) || (iColumn > -1 && iRow > -1))
            {
                if (rctCell.Bottom > GetBounds().Bottom)
                    offset.Offset(0, rctCell.Bottom - GetBounds().Bottom);
                else if (rctCell.Y < GetBounds().Y)
                    offset.Offset(0, -(GetBounds().Y - rctCell.Y));
            }

            if ((iColumn > -1 && iRow == -1) || (iColumn > -1 && iRow > -1))
            {
                if (rctCell.Right > GetBounds().Right)
                    offset.Offset(rctCell.Right - GetBounds().Right, 0);
                else if (rctCell.X < GetBounds().X)
                    offset.Offset(-(GetBounds().X - rctCell.X), 0);
            }

            return offset;
        }

        /// <summary>
        /// Scrolls to the stored selection; a whole-row or whole-column selection adjusts only one
        /// axis.
        /// </summary>
        internal Point GetScrollOffsetForSelection(Point aLocation)
        {
            return GetScrollOffsetForCell(GetSelectedRow(), GetSelectedColumn(), aLocation);
        }

        /// <summary>
        /// The display name comes from the resource table.
        /// </summary>
        public override string ToString()
        {
            return ResourceStrings.GetString(2062712370);
        }

        #endregion Methods 
    }
}
