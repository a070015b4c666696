using System.Drawing;
using System.Drawing.Imaging;

namespace Infragistics.Documents.Excel.Serialization
{
	/// <summary>
	/// An image and the format it is preferably saved in.
	/// </summary>
	internal class ImageHolder
	{
		#region Constructor

		public ImageHolder( Bitmap image, ImageFormat preferredFormat )
		{
			this.Image = image;
			this.PreferredFormat = preferredFormat;
		}

		#endregion //Constructor

		#region Properties

		public Bitmap Image { get; private set; }

		public ImageFormat PreferredFormat { get; private set; }

		#endregion //Properties
	}
}
