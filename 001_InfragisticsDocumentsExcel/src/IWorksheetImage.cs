using System.Drawing;
using System.Drawing.Imaging;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// A shape showing an image, and the format the image is preferably saved in.
	/// </summary>
	internal interface IWorksheetImage
	{
		Image Image { get; set; }
		ImageFormat PreferredFormat { get; set; }
	}
}
