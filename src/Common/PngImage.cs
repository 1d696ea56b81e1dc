using System;
using System.Drawing;
using System.IO;

namespace EvreRex.Common
{
	/// <summary>
	/// An image read from PNG data, drawn scaled into a rectangle.
	/// </summary>
	public class PngImage : IDisposable
	{
		private Bitmap m_Bitmap;

		/// <summary>
		/// The data is copied, so the stream may be closed afterwards.
		/// </summary>
		public PngImage(Stream stream)
		{
			using (Image oSource = Image.FromStream(stream))
				m_Bitmap = new Bitmap(oSource);
		}

		public PngImage(string fileName)
			: this(new MemoryStream(File.ReadAllBytes(fileName)))
		{
		}

		public Size Size
		{
			get { return m_Bitmap.Size; }
		}

		public void Draw(Graphics gr, Rectangle aBounds)
		{
			gr.DrawImage(m_Bitmap, aBounds);
		}

		public void Dispose()
		{
			if (m_Bitmap != null)
			{
				m_Bitmap.Dispose();
				m_Bitmap = null;
			}
		}
	}
}
