using System.Drawing;
using EvreRex.Common;
using System.ComponentModel;

namespace EvreRex.DataGrid
{
	/// <summary>
	/// The class that defines the appearance specific to a single row.
	/// </summary>
	public class DataGridRowStyle : INotifyPropertyChanged
	{
		/// <summary>
		/// These are the defaults that the ShouldSerialize and Reset methods compare against.
		/// Changing them changes what counts as non-default.
		/// </summary>
		static int	DefaultHeight=20;
		static Color DefaultBackColor=Color.Transparent;
		static Color DefaultForeColor=Color.Transparent;

		private int		_Height=DefaultHeight;
		private Color	_BackColor=DefaultBackColor;
		private Color	_ForeColor=DefaultForeColor;

		/// <summary>
		/// Initializes a new instance of the <code>DataGridRowStyle</code> class.
		/// </summary>
		public DataGridRowStyle()
		{
		}

		/// <summary>
		/// The height of this DataGridRow
		/// </summary>
		public virtual int Height
		{
			// Height is stored unscaled and scaled on read. With a scale height of 2, a stored 20
			// reads as 40.
			get { return (int)(_Height * HardwareParameters.ScaleFactor.ScaleDimensions.Height); }
			set
			{
				// Divides by the scale so that reading returns about what was set. Setting 41 at
				// scale 2 stores 20 after truncation and reads back as 40.
				value=(int) (value/HardwareParameters.ScaleFactor.ScaleDimensions.Height);
				if(_Height != value)
				{
					_Height=value;
					OnPropertyChanged(new PropertyChangedEventArgs("Height"));
				}
			}
		}
		/// <summary>
		/// Indicates whether the height should be serialized, i.e. is it different from the default value
		/// </summary>
		/// <returns>true if serialization is needed</returns>
		protected virtual bool ShouldSerializeHeight()
		{
			// Compares the stored, unscaled height with the unscaled default.
			return _Height!=DefaultHeight;
		}

		/// <summary>
		/// Resets height to the default value
		/// </summary>
		protected virtual void ResetHeight()
		{
			// Stores the default unscaled, as a new row style holds it.
			if(_Height!=DefaultHeight)
			{
				_Height=DefaultHeight;
				OnPropertyChanged(new PropertyChangedEventArgs("Height"));
			}
		}

		/// <summary>
		/// Background color of the row
		/// </summary>
		public virtual Color BackColor
		{
			get { return _BackColor; }
			set 
			{
				// The event is raised only on a real change, so setting the same color again
				// notifies no one.
				if(_BackColor!=value)
				{
					_BackColor  =value;
					OnPropertyChanged(new PropertyChangedEventArgs("BackColor"));
				}
			}
		}
		/// <summary>
		/// Indicates whether the BackColor should be serialized, i.e. is it different from the default value
		/// </summary>
		/// <returns>true if serialization is needed</returns>
		protected virtual bool ShouldSerializeBackColor()
		{
			return BackColor!=DefaultBackColor;
		}
		/// <summary>
		/// Resets BackColor to the default value
		/// </summary>
		protected virtual void ResetBackColor()
		{
			BackColor=DefaultBackColor;
		}

		/// <summary>
		/// Foreground color of the row.
		/// </summary>
		public Color ForeColor
		{
			get { return _ForeColor; }
			set 
			{
				if(_ForeColor!=value)
				{
					_ForeColor  =value;
					OnPropertyChanged(new PropertyChangedEventArgs("ForeColor"));
				}
			}
		}
		/// <summary>
		/// Indicates whether the ForeColor should be serialized, i.e. is it different from the default value
		/// </summary>
		/// <returns>true if serialization is needed</returns>
		protected virtual bool ShouldSerializeForeColor()
		{
			return ForeColor!=DefaultForeColor;
		}
		/// <summary>
		/// Resets ForeColor to the default value
		/// </summary>
		protected virtual void ResetForeColor()
		{
			ForeColor=DefaultForeColor;

		}
		/// <summary>
		/// Occurs when a property value has changed
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises the PropertyChanged event
		/// </summary>
		/// <param name="e">A PropertyChangedEventArgs containing event data</param>
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			// Listeners run synchronously on the caller's thread, in order of subscription.
			if(PropertyChanged!=null)
				PropertyChanged(this,e);
		}
		
	}
}
