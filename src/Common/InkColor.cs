using System.ComponentModel;
using System.Drawing;

namespace EvreRex.Common.Drawing
{
	/// <summary>
	/// Up to four colours painted from top to bottom. Color2 and Color3 are optional middle
	/// colours; Empty leaves them out, and Color1 equal to Color4 with both middles Empty is a
	/// solid colour.
	/// </summary>
	public class InkColor : INotifyPropertyChanged
	{
		private Color[] m_Colors = new Color[4];
		private Color[] m_Defaults = new Color[4];

		public InkColor()
		{
		}

		public InkColor(Color color1, Color color2, Color color3, Color color4)
		{
			m_Colors = new Color[] { color1, color2, color3, color4 };
		}

		public Color Color1 { get { return m_Colors[0]; } set { SetColor(0, value); } }
		public Color Color2 { get { return m_Colors[1]; } set { SetColor(1, value); } }
		public Color Color3 { get { return m_Colors[2]; } set { SetColor(2, value); } }
		public Color Color4 { get { return m_Colors[3]; } set { SetColor(3, value); } }

		/// <summary>
		/// Registers the values that the ShouldSerializeColorN and ResetColorN helpers compare
		/// against and restore. The current colours are left as they are.
		/// </summary>
		public void SetDefaultValues(Color color1, Color color2, Color color3, Color color4)
		{
			m_Defaults = new Color[] { color1, color2, color3, color4 };
		}

		protected virtual bool ShouldSerializeColor1() { return Color1 != m_Defaults[0]; }
		protected virtual bool ShouldSerializeColor2() { return Color2 != m_Defaults[1]; }
		protected virtual bool ShouldSerializeColor3() { return Color3 != m_Defaults[2]; }
		protected virtual bool ShouldSerializeColor4() { return Color4 != m_Defaults[3]; }
		protected virtual void ResetColor1() { Color1 = m_Defaults[0]; }
		protected virtual void ResetColor2() { Color2 = m_Defaults[1]; }
		protected virtual void ResetColor3() { Color3 = m_Defaults[2]; }
		protected virtual void ResetColor4() { Color4 = m_Defaults[3]; }

		private void SetColor(int index, Color value)
		{
			if (m_Colors[index] != value)
			{
				m_Colors[index] = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Color" + (index + 1)));
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, e);
		}
	}
}
