using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObroVik.VSTO
{
	/// <summary>
	/// Turns an image into the OLE picture the ribbon's image callbacks return. AxHost holds the
	/// conversion as a protected member, hence the subclass.
	/// </summary>
	internal class PictureConverter : AxHost
	{
		private PictureConverter()
			: base(string.Empty)
		{
		}

		internal static IPictureDisp ImageToPictureDisp(Image image)
		{
			return (IPictureDisp)GetIPictureDispFromPicture(image);
		}
	}
}
