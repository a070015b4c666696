using System.IO;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The bytes of an image as a file or package holds them, and their format.
	/// </summary>
	internal class ImageData
	{
		#region Constructor

		/// <summary>
		/// Copies the stream's bytes from its current position on, so the stream may be closed afterwards.
		/// </summary>
		public ImageData(Infragistics.Imaging.ImageFormat format, Stream stream)
		{
			this.Format = format;

			using (MemoryStream copy = new MemoryStream())
			{
				stream.CopyTo(copy);
				this.Data = copy.ToArray();
			}
		}

		#endregion //Constructor

		#region Properties

		public byte[] Data { get; private set; }

		public Infragistics.Imaging.ImageFormat Format { get; private set; }

		#endregion //Properties
	}
}
