namespace Infragistics.Documents.Excel
{
	using System.Drawing;
	using System.IO;
	using Infragistics.Documents.Excel.Serialization;

	internal static partial class Utilities
	{
		// Whether a bitmap's pixels can be copied directly; cleared after a copy fails, so later copies go through drawing.
		private static bool _canDeepCopyBitmap = true;

		#region GetImageHolder

		/// <summary>
		/// The image the data holds, to be saved again as PNG.
		/// </summary>
		public static ImageHolder GetImageHolder(ImageData imageData)
		{
			// The bitmap is copied out of the stream, since a bitmap needs its stream for as long as it lives.
			using (MemoryStream stream = new MemoryStream(imageData.Data))
			using (Image image = Image.FromStream(stream))
				return new ImageHolder(new Bitmap(image), System.Drawing.Imaging.ImageFormat.Png);
		}

		#endregion //GetImageHolder

		#region SaveImage

		/// <summary>
		/// Writes the image to the stream in the preferred format when there is an encoder for it, else as PNG; returns the
		/// format it was written in.
		/// </summary>
		public static System.Drawing.Imaging.ImageFormat SaveImage(Image image, System.Drawing.Imaging.ImageFormat preferredFormat, Stream stream)
		{
			bool isSaved = false;
			if (preferredFormat != null)
				SaveImageHelper(image, preferredFormat, stream, ref isSaved);

			if (isSaved)
				return preferredFormat;

			SaveImageHelper(image, System.Drawing.Imaging.ImageFormat.Png, stream, ref isSaved);
			return System.Drawing.Imaging.ImageFormat.Png;
		}

		#endregion //SaveImage

		#region RoundUpToMultiple

		/// <summary>
		/// The smallest multiple of <paramref name="multiple"/> that is not below <paramref name="value"/> (value >= 0).
		/// </summary>
		public static int RoundUpToMultiple(int value, int multiple)
		{
			int remainder = value % multiple;
			return remainder == 0 ? value : value + multiple - remainder;
		}

		#endregion //RoundUpToMultiple
	}
}
