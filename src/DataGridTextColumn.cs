using System;
using System.Windows.Forms;

using EvreRex.Common;
using EvreRex.Common.TextRenderer;
using System.ComponentModel;
using System.Drawing;

namespace EvreRex.DataGrid
{
	/// <summary>
	/// Represents a column hosting textual data in a DataGrid control.
	/// </summary>
	public class DataGridTextColumn : DataGridColumn, IWrappable
	{
		private bool bDisposed;

		/// <summary>
		/// Creates the new instance.
		/// </summary>
		public DataGridTextColumn() : base()
		{
			bDisposed=false;
		}

		#region --- properties ---

		static TextWrappingModes DefaultWrapMode=TextWrappingModes.Char;
		
		TextWrappingModes	_WrapMode=DefaultWrapMode;

		/// <summary>
		/// Gets or sets wrapping mode. Default is char.
		/// </summary>
		virtual public TextWrappingModes WrapMode
		{
			get { return _WrapMode; }
			// No change notification is raised for WrapMode, unlike the other properties.
			set { if(_WrapMode!=value){_WrapMode=value;}}
		}
		/// <summary>
		/// Indicates whether WrapMode should be serialized, i.e. is it different from the default value
		/// </summary>
		/// <returns>true if serialization is needed</returns>
		protected virtual bool ShouldSerializeWrapMode()
		{
			return WrapMode!=DefaultWrapMode;
		}

		/// <summary>
		/// Resets WrapMode to the default value
		/// </summary>
		protected virtual void ResetWrapMode()
		{
			WrapMode=DefaultWrapMode;
		}

		System.Drawing.Font _Font;

		/// <summary>
		/// Gets or sets the font applied to the text of the column.
		/// </summary>
		public virtual System.Drawing.Font Font
		{
			
			get 
			{
				// Only this getter checks disposal. The setter and the other properties still work
				// after Dispose.
				if(bDisposed)
				{throw new ObjectDisposedException("Font");}
				return _Font;
			}
			set 
			{ 
				// Reference comparison only. An equal but distinct Font is treated as a change,
				// and the old one is disposed.
				if(_Font!=value)
				{
					// The column takes ownership of the outgoing font and disposes it, whatever
					// DisposeFont says. Callers must not share a font they still use elsewhere.
					if(_Font!=null)
						_Font.Dispose();
					_Font = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Font"));
				}
			}
		}
		/// <summary>
		/// Indicates whether the Font should be serialized, i.e. is it different from the default value
		/// </summary>
		/// <returns>true if serialization is needed</returns>
		protected virtual bool ShouldSerializeFont()
		{
			// Throws ObjectDisposedException once the column is disposed, because it reads through
			// the guarded getter.
			return Font!=null;
		}
		/// <summary>
		/// Resets Font to the default value
		/// </summary>
		protected virtual void ResetFont()
		{
			// Disposes the current font through the setter.
			Font=null;
		}

		/// <summary>
		/// Static, so changing it affects every text column in the process.
		/// </summary>
		static bool _DisposeFont=true;

		/// <summary>
		/// Gets or sets wehter provided Font should be disposed when control is disposed. This is a global static property.
		/// </summary>
		public static bool DisposeFont {get { return _DisposeFont; } set {_DisposeFont=value;}}

		static string	DefaultValueStringFormat="";		
		string		_ValueStringFormat=DefaultValueStringFormat;
		
		/// <summary>
		/// Format string used for the values of the column
		/// </summary>
		public virtual string ValueStringFormat
		{
			get { return _ValueStringFormat; }
			set 
			{
				if(_ValueStringFormat!=value)
				{
					_ValueStringFormat =value;
					OnPropertyChanged(new PropertyChangedEventArgs("ValueStringFormat"));
				}
			}
		}
		/// <summary>
		/// Indicates whether the ValueStringFormat should be serialized, i.e. is it different from the default value
		/// </summary>
		/// <returns>true if serialization is needed</returns>
		protected virtual bool ShouldSerializeValueStringFormat()
		{
			return ValueStringFormat!=DefaultValueStringFormat;
		}
		/// <summary>
		/// Resets ValueStringFormat to the default value
		/// </summary>
		protected virtual void ResetValueStringFormat()
		{
			ValueStringFormat=DefaultValueStringFormat;
		}
		#endregion
		public override string ToString() {
			return "text";
		}

		#region Implementation of the IDisposable pattern

		/// <summary>
		/// <see cref="EvreRex.Common.DisposableObject.Dispose(bool)"/>
		/// </summary>
		/// <param name="bDisposing">true if called from Dispose</param>
		protected override void Dispose(bool bDisposing)
		{
			// Base cleanup runs first. The flag below keeps the font from being disposed twice
			// when Dispose is called again.
			base.Dispose (bDisposing);
			if(!bDisposed)
			{
				// free managed objects
				if(bDisposing && 
					_Font!=null &&
					_DisposeFont
					)
				{
					// Only on explicit disposal. When a finalizer calls this, the font is left
					// alone, because managed objects may already have been finalized.
					_Font.Dispose();
					_Font=null;
				}
			}
			bDisposed = true;
		}

		#endregion
		
	}
}
