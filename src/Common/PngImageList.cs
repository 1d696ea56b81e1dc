using System;
using System.Collections.Generic;

namespace EvreRex.Common
{
	/// <summary>
	/// An indexed list of PngImage; disposing the list disposes the images it still holds.
	/// </summary>
	public class PngImageList : IDisposable
	{
		private List<PngImage> m_Images = new List<PngImage>();

		public List<PngImage> Images
		{
			get { return m_Images; }
		}

		public void Dispose()
		{
			foreach (PngImage oImage in m_Images)
				oImage.Dispose();
			m_Images.Clear();
		}
	}
}
