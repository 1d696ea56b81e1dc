/*
 * Serves as the abstract base for grid parts that draw themselves. It tracks bounds, visibility
 * and a redraw-pending flag, holds an optional cached bitmap and a drawing helper, and raises
 * PropertyChanged for its own changes and for changes to its nested background colors. Changing
 * the bounds discards the cached image and marks a redraw, while DrawContent clears the flag, so
 * an override that calls the base ends the pending state after drawing. A static helper turns a
 * nine-way alignment into a StringFormat for text drawing.
 */
using System;
using System.ComponentModel;
using EvreRex.Common.Layout;
using System.Drawing;
using EvreRex.Common.Drawing;

namespace EvreRex.DataGrid
{
	public abstract class UIControl : INotifyPropertyChanged, IDisposable
	{
        #region Static members
        private static bool defVisible = true;
        /// <summary>
        /// Color1 and Color4 share the same ARGB value and Color2 and Color3 are Color.Empty; this
        /// instance is the reference for defaults, serialization checks and resets.
        /// </summary>
        private static InkColor defBackgroundColors = new InkColor(Color.FromArgb(193, 216, 241), Color.Empty, Color.Empty, Color.FromArgb(193, 216, 241));
        #endregion

        #region declarations
        private bool visible = defVisible;
        /// <summary>
        /// The field initializer runs before any constructor body, so the helper constructor can
        /// subscribe to this object's events.
        /// </summary>
        private InkColor backgroundColors = new InkColor();
        private bool bDisposed=false;
        #endregion

        public UIControl() : base()
		{
            bDisposed = false;			// We haven't been disposed yet.
		}

        /// <summary>
        /// Only this constructor sets drawingHelper, registers the default colors and forwards
        /// nested color changes; the parameterless constructor leaves drawingHelper null and
        /// attaches no forwarding.
        /// </summary>
        internal UIControl(DrawingHelper drawingHelper)
            : this()
        {
            this.drawingHelper = drawingHelper;
            this.BackgroundColors.SetDefaultValues(defBackgroundColors.Color1, defBackgroundColors.Color2, defBackgroundColors.Color3, defBackgroundColors.Color4);
            // The reset runs before the handler below is attached, so these four color assignments
            // are not forwarded as notifications during construction.
            this.ResetBackgroundColors();
            this.BackgroundColors.PropertyChanged += new PropertyChangedEventHandler((sender, e) =>
            {
                // Nested names get a prefix: a change reported as "Color1" reaches listeners as
                // "BackgroundColors.Color1".
                this.OnPropertyChanged(new PropertyChangedEventArgs("BackgroundColors." + e.PropertyName));
            });
        }

        #region internal members
        private Rectangle bounds = Rectangle.Empty;
        /// <summary>
        /// Starts true so a newly created control counts as needing its first draw.
        /// </summary>
        private bool redrawPending = true;
        internal System.Drawing.Rectangle GetBounds()
        {
            return bounds;
        }
        /// <summary>
        /// An equal rectangle changes nothing; a different one disposes the cached bitmap and flags
        /// a redraw.
        /// </summary>
        internal void SetBounds(Rectangle value)
        {
            if (bounds != value)
            {
                bounds = value;
                ReleaseCachedImage();
                SetRedrawPending(true);
            }
        }
        internal virtual bool IsRedrawPending()
        {
            return redrawPending;
        }

        internal virtual void SetRedrawPending(bool value)
        {
            redrawPending = value;
        }
        #endregion

        #region public members
        public virtual bool Visible
        {
            get { return visible; }
            set
            {
                // Assigning the current value is a no-op, so it raises no notification and sets no
                // redraw flag.
                if (visible != value)
                {
                    visible = value;
                    SetRedrawPending(true);
                    OnPropertyChanged(new PropertyChangedEventArgs("Visible"));
                }
            }
        }
        /// <summary>
        /// This member supports the .NET Compact Framework infrastracture and is not intended to be used directly from your code.
        /// </summary>
        protected virtual bool ShouldSerializeVisible()
        {
            return (Visible != defVisible);
        }
        /// <summary>
        /// This member supports the .NET Compact Framework infrastracture and is not intended to be used directly from your code.
        /// </summary>
        protected virtual void ResetVisible()
        {
            Visible = defVisible;
        }
        /// <summary>
        /// Gets or sets background colors property
        /// </summary>
        public virtual InkColor BackgroundColors
        {
            get { return backgroundColors; }
            set
            {
            }
        }
        /// <summary>
        /// This member supports the .NET Compact Framework infrastracture and is not intended to be used directly from your code.
        /// </summary>
        protected virtual bool ShouldSerializeBackgroundColors()
        {
            // Returns true if any one of the four colors differs from the static defaults.
            return this.BackgroundColors.Color1 != defBackgroundColors.Color1 || this.BackgroundColors.Color2 != defBackgroundColors.Color2 || this.BackgroundColors.Color3 != defBackgroundColors.Color3 || this.BackgroundColors.Color4 != defBackgroundColors.Color4;
        }
        /// <summary>
        /// This member supports the .NET Compact Framework infrastracture and is not intended to be used directly from your code.
        /// </summary>
        protected virtual void ResetBackgroundColors()
        {
            this.BackgroundColors.Color1 = defBackgroundColors.Color1;
            this.BackgroundColors.Color2 = defBackgroundColors.Color2;
            this.BackgroundColors.Color3 = defBackgroundColors.Color3;
            this.BackgroundColors.Color4 = defBackgroundColors.Color4;
        }
        #endregion

        #region DIsposable regarding members
        protected virtual void Dispose( bool bDisposing )
		{
			// The flag makes repeated calls do nothing; on the finalizer path (false) the cached
			// bitmap is left alone, because other managed objects may already have been finalized.
			if( !this.bDisposed )
			{
				if( bDisposing )
				{
                    ReleaseCachedImage();
				}
				this.bDisposed = true;
			}
		}

		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		~UIControl()
		{			
			Dispose( false );
		}
        /// <summary>
        /// The field is nulled after disposal, so a second call, for example from SetBounds
        /// followed by Dispose, does nothing.
        /// </summary>
        internal void ReleaseCachedImage()
        {
            if (this.cachedImage != null)
            {
                this.cachedImage.Dispose();
                this.cachedImage = null;
            }
        }
        #endregion

        #region common rendering members

        /// <summary>
        /// Owned by this control: ReleaseCachedImage disposes and clears it when the bounds change
        /// or when the control is disposed.
        /// </summary>
        internal Bitmap cachedImage = null;
        internal DrawingHelper drawingHelper = null;

        /// <summary>
        /// The base only clears the redraw flag; it draws nothing itself.
        /// </summary>
        internal virtual void DrawContent(Graphics graphics, Point shift)
        {
            SetRedrawPending(false);
        }
        internal static StringFormat CreateStringFormat(Alignment textAlignment)
        {
            StringFormat result = new StringFormat();
            // The first word of the alignment sets LineAlignment (vertical) and the second sets
            // Alignment (horizontal), with Top and Left mapping to Near, Middle and Center to
            // Center, and Bottom and Right to Far. For example, BottomCenter yields LineAlignment
            // Far and Alignment Center. Any other value leaves the new StringFormat's defaults in
            // place, and each call returns a new object.
            switch (textAlignment)
            {
                case Alignment.TopLeft:
                    {
                        result.LineAlignment = StringAlignment.Near;
                        result.Alignment = StringAlignment.Near;
                        break;
                    }
                case Alignment.TopCenter:
                    {
                        result.LineAlignment = StringAlignment.Near;
                        result.Alignment = StringAlignment.Center;
                        break;
                    }
                case Alignment.TopRight:
                    {
                        result.LineAlignment = StringAlignment.Near;
                        result.Alignment = StringAlignment.Far;
                        break;
                    }
                case Alignment.MiddleLeft:
                    {
                        result.LineAlignment = StringAlignment.Center;
                        result.Alignment = StringAlignment.Near;
                        break;
                    }
                case Alignment.MiddleCenter:
                    {
                        result.LineAlignment = StringAlignment.Center;
                        result.Alignment = StringAlignment.Center;
                        break;
                    }
                case Alignment.MiddleRight:
                    {
                        result.LineAlignment = StringAlignment.Center;
                        result.Alignment = StringAlignment.Far;
                        break;
                    }
                case Alignment.BottomLeft:
                    {
                        result.LineAlignment = StringAlignment.Far;
                        result.Alignment = StringAlignment.Near;
                        break;
                    }
                case Alignment.BottomCenter:
                    {
                        result.LineAlignment = StringAlignment.Far;
                        result.Alignment = StringAlignment.Center;
                        break;
                    }
                case Alignment.BottomRight:
                    {
                        result.LineAlignment = StringAlignment.Far;
                        result.Alignment = StringAlignment.Far;
                        break;
                    }
            }
            return result;
        }
        #endregion
        #region INotifyPropertyChanged members
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event only when there is at least one subscriber; with none, notifications
        /// are dropped.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }
        #endregion

    }

}
