using System;
using System.Drawing;
using System.IO;
using Infragistics.Documents.Excel;
using Xunit;

namespace Documents.Excel.Tests
{
	public class ImageTests
	{
		// A bitmap through the BIFF pixel array (BGR, bottom-up rows padded to 4 bytes) and back.
		[Fact]
		public void BitmapThroughThePixelArray()
		{
			using (var bitmap = new Bitmap(3, 2))
			{
				bitmap.SetPixel(0, 0, Color.FromArgb(255, 10, 20, 30));
				bitmap.SetPixel(2, 1, Color.FromArgb(255, 200, 150, 100));

				ushort width, height;
				byte[] pixels = Utilities.ImageToRGBPixelArray(bitmap, out width, out height);

				Assert.Equal(3, width);
				Assert.Equal(2, height);
				Assert.Equal(12 * 2, pixels.Length);
				// the bottom row comes first, blue first
				Assert.Equal(new byte[] { 100, 150, 200 }, new[] { pixels[6], pixels[7], pixels[8] });
				Assert.Equal(new byte[] { 30, 20, 10 }, new[] { pixels[12], pixels[13], pixels[14] });

				using (Bitmap back = Utilities.ImageFromRGBPixelArray(pixels, width, height))
				{
					Assert.Equal(Color.FromArgb(255, 10, 20, 30).ToArgb(), back.GetPixel(0, 0).ToArgb());
					Assert.Equal(Color.FromArgb(255, 200, 150, 100).ToArgb(), back.GetPixel(2, 1).ToArgb());
				}
			}
		}

		// A linked image is found beside the workbook, also while another reader holds it open.
		[Fact]
		public void LinkedImageLoadedFromAPathBesideTheWorkbook()
		{
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				string file = Path.Combine(folder, "linked.png");
				using (var bitmap = new Bitmap(5, 4))
					bitmap.Save(file, System.Drawing.Imaging.ImageFormat.Png);

				var workbook = new Workbook { LoadingPath = folder };
				using (new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					ImageData data = Utilities.LoadImageFromUri(workbook, new Uri("linked.png", UriKind.Relative));

					Assert.NotNull(data);
					Bitmap image = Utilities.GetImageHolder(data).Image;
					Assert.Equal(new Size(5, 4), image.Size);

					// the full path as a link, as a relationship's target holds it
					Assert.NotNull(Utilities.LoadImageFromUri(workbook, new Uri(file, UriKind.RelativeOrAbsolute)));
				}

				Assert.Null(Utilities.LoadImageFromUri(workbook, new Uri("missing.png", UriKind.Relative)));
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}
	}
}
