/*
 * Static helpers for the Excel document model, split over partial sections: calendar and culture
 * lookup, font creation that remembers per thread which names failed to load, bitmap copying and
 * conversion between System.Drawing images and padded 24-bit pixel arrays, resolution of linked
 * paths and URIs, secure-string and BitConverter byte reading, bit-field masking, color shade and
 * tint, and binary search over plain and weak-reference lists. Most methods stand alone. The
 * linked ones are: CreateFont feeding its style-fallback overload, GetStream and
 * LoadImageFromUriHelper going through GetResolvedPath, SaveImageHelper going through
 * GetEncoderInfo, and ApplyTint going through the HLS conversions. Several helpers catch
 * exceptions and signal failure by returning null or by leaving a ref argument as the caller
 * passed it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.AccessControl;
using System.Security.Permissions;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

using ImageFormat = System.Drawing.Imaging.ImageFormat;
using Infragistics.Documents.Core;
using Infragistics.Documents.Excel.Filtering;
using Infragistics.Documents.Excel.Serialization;
using Infragistics.Documents.Excel.Serialization.Excel2007;
using Infragistics.Documents.Excel.Serialization.Excel2007.ConditionalFormatting;
using Infragistics.Documents.Excel.Serialization.OpenXml;
using Infragistics.Collections;
using Win32 = Microsoft.Win32;


namespace Infragistics.Documents.Excel


{
	#region Utilities Class


	internal static partial class Utilities
	{

		#region Constants
		public const FillPatternStyle DefaultFillPatternStyle = FillPatternStyle.Default;
		private const string RootEmbeddedResourcePath = "Infragistics.Documents.Excel.";
		/// <summary>
		/// Distinct single bits, so both diagonals can be set together in one value by OR-ing the
		/// two flags.
		/// </summary>
		public const int DiagonalDownBit = 2;
		public const int DiagonalUpBit = 4;
		/// <summary>
		/// Multiplying points by this gives EMUs, e.g. 2 points are 25400 EMUs.
		/// </summary>
		private const int EMUsPerPoint = 12700;
		/// <summary>
		/// Multiplying points by this gives twips, e.g. 12 points are 240 twips.
		/// </summary>
		internal const int TwipsPerPoint = 20;
		private const uint RKValueIsMultipliedBy100 = 1;
		private const uint RKValueIsSignedInt = 2;


		/// <summary>
		/// Top of the lightness scale that ApplyTint works in; a positive tint moves L toward this
		/// value.
		/// </summary>
		internal const int HLSMAX = 240;
		private const int RGBMAX = 255;
		private const int UNDEFINED = 160;



		public const RegexOptions RegexOptionsCompiled	= RegexOptions.Compiled;




		#endregion Constants

		#region Member Variables

		/// <summary>
		/// Per thread, so no locking is needed: each thread starts with null and collects its own
		/// failed names, and a name that failed on one thread is tried again on another.
		/// </summary>
		[ThreadStatic]
		private static HashSet<string> _invalidFontNames;

		public static bool ShouldDisableDebugMessages;

		/// <summary>
		/// Also per thread, so each thread sees its own array, which starts as null.
		/// </summary>
		[ThreadStatic]
		private static uint[] msoCrc32Cache;

		#endregion Member Variables

		#region Methods

		#region CoerceNullResolvedValue

		/// <summary>
		/// Turns DBNull into null in place so later code deals with only one kind of empty value;
		/// every other value, null included, is left as it is.
		/// </summary>
		private static void CoerceNullResolvedValue(ref object value)
		{
			if (object.ReferenceEquals(value, DBNull.Value))
			{
				value = null;
			}
		}

		#endregion CoerceNullResolvedValue

		#region ConvertToString

		/// <summary>
		/// Values that implement IConvertible are formatted with the given culture, so 1.5 becomes
		/// "1,5" under a culture that uses a decimal comma; other objects use their own ToString.
		/// The value must not be null, since a null value reaches value.ToString().
		/// </summary>
		public static string ConvertToString(object value, CultureInfo culture)
		{
			IConvertible convertible = value as IConvertible;

			if (convertible != null)
			{
				return convertible.ToString(culture);
			}

			return value.ToString();
		}

		#endregion ConvertToString

		#region CreateCalendar

		/// <summary>
		/// Maps the workbook calendar type to a newly created .NET calendar. None, Saka and any
		/// value not listed fall back to the calendar of the current thread's culture.
		/// </summary>
		public static Calendar CreateCalendar(CalendarType type)
		{
			switch (type)
			{
				case CalendarType.Gregorian:
					return new GregorianCalendar();

				case CalendarType.GregorianArabic:
					return new GregorianCalendar(GregorianCalendarTypes.Arabic);

				case CalendarType.GregorianMeFrench:
					return new GregorianCalendar(GregorianCalendarTypes.MiddleEastFrench);

				case CalendarType.GregorianUs:
					return new GregorianCalendar(GregorianCalendarTypes.USEnglish);

				case CalendarType.GregorianXlitEnglish:
					return new GregorianCalendar(GregorianCalendarTypes.TransliteratedEnglish);

				case CalendarType.GregorianXlitFrench:
					return new GregorianCalendar(GregorianCalendarTypes.TransliteratedFrench);

				case CalendarType.Hebrew:
					return new HebrewCalendar();

				case CalendarType.Hijri:
					return new HijriCalendar();

				case CalendarType.Japan:
					return new JapaneseCalendar();

				case CalendarType.Korea:
					return new KoreanCalendar();

				case CalendarType.None:
					return CurrentCulture.Calendar;

				case CalendarType.Saka:
					return CurrentCulture.Calendar;

				case CalendarType.Taiwan:
					return new TaiwanCalendar();

				case CalendarType.Thai:
					return new ThaiBuddhistCalendar();

				default:
					return CurrentCulture.Calendar;
			}
		}

		#endregion CreateCalendar

		#region CurrentCulture

		/// <summary>
		/// Read again on each access, so a change to the thread's culture shows at once, and
		/// different threads can get different cultures.
		/// </summary>
		public static CultureInfo CurrentCulture
		{
			get
			{
				return Thread.CurrentThread.CurrentCulture;
			}
		}

		#endregion CurrentCulture
		#region DateTimeFromOADate

		/// <summary>
		/// The whole part of an OLE Automation date counts days and the fraction is the time of
		/// day, so adding 0.5 moves the result by twelve hours.
		/// </summary>
		public static DateTime DateTimeFromOADate(double d)
		{
			return DateTime.FromOADate(d);
		}

		#endregion //DateTimeFromOADate	
		
		#region GetCurrentAssembly

		public static Assembly GetCurrentAssembly()
		{
			return typeof(Utilities).Assembly;
		}

		#endregion GetCurrentAssembly

		#region GetWorkbookFormatFromPath

		/// <summary>
		/// Opens the file only long enough to detect its format. The finally block closes it
		/// whether detection returns or throws, and an error while opening reaches the caller
		/// unchanged.
		/// </summary>
		private static WorkbookFormat GetWorkbookFormatFromPath(string fileName, string parameterName, bool throwExcepionOnError, WorkbookOptionsBase options)
		{
			FileStream file = null;

			try
			{
				try
				{
					// Only read: a read-write open fails on a read-only file or one that others hold open for reading.
					file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
				}
				catch (Exception)
				{
					throw;
				}

				return Utilities.GetWorkbookFormat(file, parameterName, throwExcepionOnError, options);
			}
			finally
			{
				// file stays null when the constructor threw, so there is nothing to close in that
				// case.
				if (file != null)
					file.Close();
			}
		}


		#endregion GetWorkbookFormatFromPath

		#region IsDefaultStyle
		public static bool IsDefaultStyle(this FillPatternStyle style)
		{
			return style == FillPatternStyle.Default;
		}
		#endregion //IsDefaultStyle

		#region IsEnum

		public static bool IsEnum(this Type type)
		{
			return type.IsEnum;
		}

		#endregion IsEnum

		#region IsPrimitive

		public static bool IsPrimitive(this Type type)
		{
			return type.IsPrimitive;
		}

		#endregion IsPrimitive

		#region IsValueType

		public static bool IsValueType(this Type type)
		{
			return type.IsValueType;
		}

		#endregion IsValueType

		#region StringComparerCreate

		public static StringComparer StringComparerCreate(CultureInfo culture, bool ignoreCase)
		{
			return StringComparer.Create(culture, ignoreCase);
		}

		#endregion StringComparerCreate

		#region AddInvalidFontName

		// Fonts that cannot be loaded.
		private static void AddInvalidFontName(string font)
		{
			// Created on the first failure, so a thread that never meets a bad font never
			// allocates the set.
			if (_invalidFontNames == null)
				_invalidFontNames = new HashSet<string>();

			_invalidFontNames.Add(font);
		}

		#endregion //AddInvalidFontName

		#region CreateFont

		/// <summary>
		/// Builds a GDI+ font from Excel font settings. A missing name, or one already known to
		/// fail, is replaced by Calibri; if the family still cannot be built, the name is recorded
		/// as bad and Arial supplies the family. Each style flag is set only when it is asked for
		/// and the family supports it.
		/// </summary>
		internal static Font CreateFont(
			string name, float emSize,
			ExcelDefaultableBoolean bold,
			ExcelDefaultableBoolean italic,
			ExcelDefaultableBoolean strikeout,
			FontUnderlineStyle underlineStyle)
		{
			FontFamily family = null;

			try
			{
				if (string.IsNullOrEmpty(name) || IsInvalidFontName(name))
				{
					name = "Calibri";
				}

				family = new FontFamily(name);
			}
			catch (Exception)
			{
				// Records the name that failed, which may be Calibri if it was substituted, so
				// later calls with this name go straight to the substitute.
				AddInvalidFontName(name);

				family = new FontFamily("Arial");
			}

			FontStyle style = FontStyle.Regular;

			if (bold == ExcelDefaultableBoolean.True && family.IsStyleAvailable(FontStyle.Bold))
				style |= FontStyle.Bold;

			if (italic == ExcelDefaultableBoolean.True && family.IsStyleAvailable(FontStyle.Italic))
				style |= FontStyle.Italic;

			if (underlineStyle != FontUnderlineStyle.None && family.IsStyleAvailable(FontStyle.Underline))
				style |= FontStyle.Underline;

			if (strikeout == ExcelDefaultableBoolean.True && family.IsStyleAvailable(FontStyle.Strikeout))
				style |= FontStyle.Strikeout;
			return CreateFont(name, emSize, family, style);
		}


		/// <summary>
		/// When the combined style is not available, the first single style the family does support
		/// is used, checked in the order bold, italic, strikeout, underline; e.g. a family with
		/// italic but no bold turns Bold|Italic into Italic. If none of them is available, or if a
		/// style check throws, the requested style is kept.
		/// </summary>
		public static Font CreateFont(string fontName, float emSize, FontFamily family, FontStyle style)
		{
			try
			{
				// Need to modify the style when the font requires it.  
				if (!family.IsStyleAvailable(style))
				{
					// We are only in this style if one of the style values is not supported.
					if (family.IsStyleAvailable(FontStyle.Bold))
					{
						// Just use the bold style.
						style = FontStyle.Bold;
					}
					else if (family.IsStyleAvailable(FontStyle.Italic))
					{
						// Just use the italic style.
						style = FontStyle.Italic;
					}
					else if (family.IsStyleAvailable(FontStyle.Strikeout))
					{
						// Just use the strikeout style.
						style = FontStyle.Strikeout;
					}
					else if (family.IsStyleAvailable(FontStyle.Underline))
					{
						// Just use the underline style.
						style = FontStyle.Underline;
					}
				}
			}
			catch
			{
			}

			return new Font(fontName, emSize, style);
		}

		#endregion Font

		#region CreateRectangle

		public static Rectangle CreateRectangle(int x, int y, int width, int height)
		{
			return new Rectangle(x, y, width, height);
		}

		#endregion CreateRectangle

		#region DebugHelper


		#region DebugIndentCore

		private static void DebugIndentCore()
		{
		}

		#endregion DebugIndentCore

		#region DebugUnindentCore

		private static void DebugUnindentCore()
		{
		}

		#endregion DebugUnindentCore


		#endregion DebugHelper

		#region DeepCopyBitmap

		/// <summary>
		/// Copies pixels with a raw memory copy in the source's own pixel format, and carries over
		/// the palette when it has entries. Returns null when copying is turned off or any step
		/// fails; a SecurityException also clears _canDeepCopyBitmap, so later calls return null at
		/// once.
		/// </summary>
		private static Bitmap DeepCopyBitmap(Bitmap src)
		{
			if (Utilities._canDeepCopyBitmap)
			{
				var pixelFormat = src.PixelFormat;
				Bitmap dest = null;
				BitmapData bmData = null;
				try
				{
					var rect = new Rectangle(0, 0, src.Width, src.Height);
					dest = new Bitmap(src.Width, src.Height, pixelFormat);
					bmData = src.LockBits(rect, ImageLockMode.ReadOnly, pixelFormat);

					var bmDestData = dest.LockBits(rect, ImageLockMode.WriteOnly, pixelFormat);

					// A positive stride means the rows lie top-down in one block, so a single copy
					// of stride times height bytes covers the image, e.g. stride 400 and height
					// 100 copy 40000 bytes.
					if (0 < bmData.Stride)
					{
						int size = bmData.Stride * bmData.Height;


						NativeWindowMethods.CopyMemoryApi(new HandleRef(dest, bmDestData.Scan0), new HandleRef(src, bmData.Scan0), (uint)size);
					}
					else
					{
						// A negative stride means the rows run bottom-up in memory, so each row is
						// copied on its own. Each pointer steps by its bitmap's stride, and each
						// row is as long as the absolute value of the stride.
						uint byteToCopy = (uint)Math.Abs(bmData.Stride);
						int inputStride = bmData.Stride;
						int destStride = bmDestData.Stride;
						// The pointer arithmetic uses an int or a long to match the pointer size
						// of the process.
						if (IntPtr.Size == 4)
						{
							int ptr32 = bmData.Scan0.ToInt32();
							int ptrDest32 = bmDestData.Scan0.ToInt32();


							for (int i = 0, height = bmData.Height; i < height; i++)
							{
								IntPtr ptr = new IntPtr(ptr32);
								IntPtr ptrDest = new IntPtr(ptrDest32);

								NativeWindowMethods.CopyMemoryApi(new HandleRef(dest, ptrDest), new HandleRef(src, ptr), byteToCopy);
								ptr32 += inputStride;
								ptrDest32 += destStride;
							}
						}
						else
						{
							long ptr64 = bmData.Scan0.ToInt64();
							long ptrDest64 = bmDestData.Scan0.ToInt64();

							for (int i = 0, height = bmData.Height; i < height; i++)
							{
								IntPtr ptr = new IntPtr(ptr64);
								IntPtr ptrDest = new IntPtr(ptrDest64);

								NativeWindowMethods.CopyMemoryApi(new HandleRef(dest, ptrDest), new HandleRef(src, ptr), byteToCopy);
								ptr64 += inputStride;
								ptrDest64 += destStride;
							}
						}
					}

					// bmData is cleared after unlocking so that, if the palette step throws, the
					// cleanup below does not unlock the source a second time.
					src.UnlockBits(bmData);
					bmData = null;
					dest.UnlockBits(bmDestData);

					// An indexed format keeps its colors only if the palette is copied; formats
					// with an empty palette skip this step.
					if (src.Palette != null && src.Palette.Entries.Length > 0)
					{
						dest.Palette = src.Palette;
					}

					return dest;
				}
				catch (SecurityException)
				{
					_canDeepCopyBitmap = false;
				}
				catch (Exception)
				{
				}

				// A failed copy leaves neither the source locked nor the new bitmap undisposed.
				if (bmData != null)
					src.UnlockBits(bmData);
				if (dest != null)
					dest.Dispose();
			}

			return null;
		}

		#endregion DeepCopyBitmap

		#region GetEncoderInfo

		/// <summary>
		/// Searches the installed encoders in order for the one whose FormatID equals the format's
		/// GUID; returns null when none matches, and SaveImageHelper then writes nothing.
		/// </summary>
		private static System.Drawing.Imaging.ImageCodecInfo GetEncoderInfo(System.Drawing.Imaging.ImageFormat format)
		{
			int i;
			System.Drawing.Imaging.ImageCodecInfo[] encoders;
			encoders = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
			for (i = 0; i < encoders.Length; i++)
			{
				if (encoders[i].FormatID == format.Guid)
				{
					return encoders[i];
				}
			}
			return null;
		}

		#endregion //GetEncoderInfo

		#region GetFileName

		/// <summary>
		/// Only a FileStream carries a name; any other kind of stream gives null.
		/// </summary>
		public static string GetFileName(Stream stream)
		{
			FileStream fileStream = stream as FileStream;

			if (fileStream == null)
				return null;

			return fileStream.Name;
		}

		#endregion GetFileName

		#region GetProcessDpiNative

		/// <summary>
		/// Reads the DPI from the graphics of a 1x1 in-memory bitmap. If anything fails, dpi keeps
		/// the value the caller passed in.
		/// </summary>
		private static void GetProcessDpiNative(ref SizeF dpi)
		{
			// Surrounded with a try/catch because we should not assume Bitmap creation will work.
			try
			{
				using (Bitmap bitmap = new Bitmap(1, 1))
				{
					using (Graphics graphics = Graphics.FromImage(bitmap))
					{
						dpi = new SizeF(graphics.DpiX, graphics.DpiY);
					}
				}
			}
			catch
			{
			}
		}

		#endregion GetProcessDpiNative

		#region GetRegistryDpiNative

		/// <summary>
		/// Uses the AppliedDPI value from the current user's registry for both axes, e.g. 120 gives
		/// 120 x 120. A missing key, a value that is not an int, or denied access leaves dpi as it
		/// was.
		/// </summary>
		private static void GetRegistryDpiNative(ref SizeF dpi)
		{
			// Surrounded with a try/catch because we should not assume registry access will be allowed.
			try
			{
				using (Win32.RegistryKey key = Win32.Registry.CurrentUser.OpenSubKey(@"Control Panel\Desktop\WindowMetrics"))
				{
					if (key != null)
					{
						int? resolution = key.GetValue("AppliedDPI") as int?;
						if (resolution.HasValue)
						{
							dpi = new SizeF(resolution.Value, resolution.Value);
							return;
						}
					}
				}
			}
			catch
			{
			}
		}

		#endregion GetRegistryDpiNative

		#region GetResolvedPath

		/// <summary>
		/// Turns a link into a path that can be opened. For absolute URIs this is the local path of
		/// a file URI, or else the unescaped URI text. A relative link starting with '/' is rooted
		/// at the drive of the workbook's loading path, or of the current directory when there is
		/// no loading path. Any other relative link is joined to the loading path. Example: loading
		/// path C:\data\book.xlsx with link /img/a.png gives root C:\ and the result C:\img\a.png.
		/// </summary>
		public static string GetResolvedPath(Workbook workbook, Uri uri)
		{
			if (uri.IsAbsoluteUri)
				return uri.IsFile ? uri.LocalPath : Uri.UnescapeDataString(uri.AbsoluteUri); // a file is opened by its path, not its URI

			string workbookPath = workbook.LoadingPath;
			string path = uri.OriginalString;

			string root;

			// A leading slash ties the link to the root of a drive, not to the full loading path.
			if (path.StartsWith("/"))
			{
				if (workbookPath == null)
				{
					// Assume the current root of the application when there is no workbook loading path.
					root = "C:";
					try
					{
						root = Path.GetPathRoot(Environment.CurrentDirectory);
					}
					catch { }
				}
				else
				{
					root = Path.GetPathRoot(workbookPath);
				}
			}
			else
			{
				root = workbookPath ?? string.Empty;
			}

			// With no root, such as a link without a leading slash when there is no loading path,
			// the link text is returned as given.
			if (string.IsNullOrEmpty(root))
			{
				return path;
			}

			Uri newUri;

			// Path.Combine drops the root when the path starts with a slash, so the slash goes.
			if (Uri.TryCreate(Path.Combine(root, path.TrimStart('/')), UriKind.RelativeOrAbsolute, out newUri))
			{
				// Unescaping turns %20 in the link into a space in the returned path.
				return Uri.UnescapeDataString(newUri.LocalPath);
			}

			return path;
		}

		#endregion GetResolvedPath

		#region GetStream
		// We need a way to get a Stream independent of the Workbook, 
		// since the image loader can use it
		public static Stream GetStream(Workbook workbook, Uri uri)
		{
			// Text starting with http in any letter case, https included, is downloaded; anything
			// else is opened as a file for reading. Returns null when the resolved path is empty.
			String fileName = GetResolvedPath(workbook, uri);

			if (String.IsNullOrEmpty(fileName))
				return null;

			if (fileName.StartsWith("http", StringUtilities.StringComparisonInvariantCultureIgnoreCase))
			{
				// The whole download is held in a MemoryStream, so the returned stream does not
				// depend on the client, which is disposed here.
				using (System.Net.WebClient client = new System.Net.WebClient())
					return new MemoryStream(client.DownloadData(fileName));
			}
			else
				return new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read); // only read: read-write fails on a file others hold open for reading
		}

		#endregion //GetStream	

		#region ImageFromRGBPixelArray

		// This method needs to produce the same image as we get in Excel when a picture is stored in the file in these formats.
		[SecuritySafeCritical]
		public static Bitmap ImageFromRGBPixelArray(byte[] rgbValues, ushort width, ushort height)
		{
			// Expects 3 bytes per pixel in blue, green, red order, each row padded to a multiple
			// of 4 bytes, with the bottom image row stored first. E.g. width 5 needs 15 bytes a
			// row, padded to 16.
			Bitmap bitmap = new Bitmap(width, height);
			bool isSuccess = false;
			System.Drawing.Imaging.BitmapData data = null;

			try
			{
				data = bitmap.LockBits(
					new Rectangle(Point.Empty, bitmap.Size),
					ImageLockMode.WriteOnly,
					System.Drawing.Imaging.PixelFormat.Format24bppRgb);

				// The fast path copies the whole buffer in one block into the locked 24-bit rows,
				// whose stride is also padded to 4 bytes.
				Marshal.Copy(rgbValues, 0, data.Scan0, rgbValues.Length);
				isSuccess = true;
			}
			catch (SecurityException) { }
			finally
			{
				if (data != null)
					bitmap.UnlockBits(data);
			}

			// When the raw copy was refused, pixels are set one at a time and the pad bytes are
			// skipped, which gives the same image as the fast path.
			if (isSuccess == false)
			{
				int rgbIndex = 0;
				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						int blue = rgbValues[rgbIndex++];
						int green = rgbValues[rgbIndex++];
						int red = rgbValues[rgbIndex++];

						bitmap.SetPixel(x, y, Color.FromArgb(red, green, blue));
					}

					// Steps over the padding so the next row starts on a 4-byte boundary, e.g.
					// after a 5-pixel row the index moves from 15 to 16.
					while (rgbIndex % 4 != 0)
						rgbIndex++;
				}
			}

			// A vertical flip, so the first row stored in the array becomes the bottom row of the
			// image.
			bitmap.RotateFlip(RotateFlipType.Rotate180FlipX);

			return bitmap;
		}
		#endregion // ImageFromRGBPixelArray

		#region ImageToRGBPixelArray

		// This needs to convert provided images to the storage format that is required for some pictures embedded in the file.
		[SecuritySafeCritical]
		public static byte[] ImageToRGBPixelArray(Bitmap image, out ushort width, out ushort height)
		{
			byte[] rgbValues = null;
			width = (ushort)image.Width;
			height = (ushort)image.Height;
			// Row size in bytes padded to a multiple of 4, e.g. width 5 gives 16, so a 5x2 image
			// needs 32 bytes.
			int alignedWidth = RoundUpToMultiple(width * 3, 4);
			rgbValues = new byte[alignedWidth * height];

			// The image is flipped in place before reading so the bottom row comes out first, and
			// it is flipped back at the end so the caller's bitmap is restored.
			image.RotateFlip(RotateFlipType.Rotate180FlipX);

			bool isSuccess = false;
			System.Drawing.Imaging.BitmapData data = null;

			try
			{
				data = image.LockBits(
					new Rectangle(Point.Empty, image.Size),
					ImageLockMode.ReadOnly,
					System.Drawing.Imaging.PixelFormat.Format24bppRgb);

				// Copies the whole locked buffer in one block, padding included.
				Marshal.Copy(data.Scan0, rgbValues, 0, rgbValues.Length);
				isSuccess = true;
			}
			catch (SecurityException) { }
			finally
			{
				if (data != null)
					image.UnlockBits(data);
			}

			// The fallback reads each pixel, writes blue, green, red, and then zero bytes up to
			// the next 4-byte boundary.
			if (isSuccess == false)
			{
				int rgbIndex = 0;
				for (int y = 0; y < height; y++)
				{
					for (int x = 0; x < width; x++)
					{
						Color pixel = image.GetPixel(x, y);
						rgbValues[rgbIndex++] = pixel.B;
						rgbValues[rgbIndex++] = pixel.G;
						rgbValues[rgbIndex++] = pixel.R;
					}

					while (rgbIndex % 4 != 0)
						rgbValues[rgbIndex++] = 0;
				}
			}

			image.RotateFlip(RotateFlipType.Rotate180FlipX);

			return rgbValues;
		}
		#endregion // ImageToRGBPixelArray

		#region IsInvalidFontName

		// Fonts that cannot be loaded.
		private static bool IsInvalidFontName(string font)
		{
			// False until the first failure on this thread creates the set.
			return _invalidFontNames != null && _invalidFontNames.Contains(font);
		}

		#endregion //IsInvalidFontName

		#region LoadImageFromUriHelper

		/// <summary>
		/// Tags the linked image data as PNG. Any failure, such as a missing file or a failed
		/// download, leaves result as the caller passed it.
		/// </summary>
		private static void LoadImageFromUriHelper(Workbook workbook, Uri link, ref ImageData result)
		{
			try
			{
				using (Stream stream = Utilities.GetStream(workbook, link))
				{
					if (stream != null)
					{
						result = new ImageData(Infragistics.Imaging.ImageFormat.Png, stream);
					}
				}
			}
			catch (Exception) { }
		}

		#endregion LoadImageFromUriHelper


		#region PopulateFontFamilyMappingsNative

		/// <summary>
		/// Any failure is ignored, so the dictionary keeps whatever entries were added before the
		/// error.
		/// </summary>
		private static void PopulateFontFamilyMappingsNative(Dictionary<string, FontFamilyInternal> fontFamilies)
		{
			try
			{
				PopulateFontFamilyMappingsUnsafe(fontFamilies);
			}
			catch
			{
			}
		}

		#endregion //PopulateFontFamilyMappingsNative

		#region PopulateFontFamilyMappingsUnsafe

		/// <summary>
		/// Enumerates font families through GDI on a screen device context, and the helper's
		/// callback adds entries to the dictionary. The LOGFONT is marshaled to unmanaged memory
		/// for the call and freed in finally, after the device context is released and the Graphics
		/// is disposed.
		/// </summary>
		private static void PopulateFontFamilyMappingsUnsafe(Dictionary<string, FontFamilyInternal> fontFamilies)
		{
			Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
			IntPtr hdc = IntPtr.Zero;
			IntPtr pLogFont = IntPtr.Zero;
			try
			{
				hdc = graphics.GetHdc();


				NativeWindowMethods.LOGFONT logFont = new NativeWindowMethods.LOGFONT()
				{
					lfCharSet = 1 // DEFAULT_CHARSET
				};

				pLogFont = Marshal.AllocHGlobal(Marshal.SizeOf(logFont));
				Marshal.StructureToPtr(logFont, pLogFont, true);

				PopulateFontFamilyMappingsHelper populateFontFamilyMappingsHelper = new PopulateFontFamilyMappingsHelper(fontFamilies);

				NativeWindowMethods.EnumFontFamiliesExApi(
					hdc,
					pLogFont,
					populateFontFamilyMappingsHelper.EnumFontFamExProc,
					IntPtr.Zero,
					0);
			}
			finally
			{
				graphics.ReleaseHdc();
				graphics.Dispose();

				if (pLogFont != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(pLogFont);
				}
			}
		}

		#endregion //PopulateFontFamilyMappingsUnsafe

		#region SaveImageHelper

		/// <summary>
		/// Saves at quality 100 with the encoder for the preferred format and then sets isSaved.
		/// When no encoder matches, nothing is written and isSaved keeps the caller's value.
		/// </summary>
		private static void SaveImageHelper(Image image, ImageFormat preferredFormat, Stream stream, ref bool isSaved)
		{
			ImageCodecInfo codecInfo = GetEncoderInfo(preferredFormat);

			if (codecInfo != null)
			{
				System.Drawing.Imaging.Encoder qualityEncoder = System.Drawing.Imaging.Encoder.Quality;
				EncoderParameters myEncoderParameters = new EncoderParameters(1);
				myEncoderParameters.Param[0] = new EncoderParameter(qualityEncoder, 100L);

				image.Save(stream, codecInfo, myEncoderParameters);
				stream.Flush();

				isSaved = true;
			}
		}

		#endregion // SaveImageHelper


	


		#region ToBitmap

		public static Bitmap ToBitmap(this Infragistics.Documents.Excel.Serialization.ImageHolder holder)
		{
			return holder.Image;
		}

		#endregion //ToBitmap

		#region ToImage

		public static System.Drawing.Image ToImage(this System.Drawing.Bitmap bitmap, System.Drawing.Imaging.ImageFormat format)
		{
			return bitmap;
		}
		#endregion //ToImage

		#region UpdateSortCultureCore

		/// <summary>
		/// Swaps in a culture whose sort order suits the sort method. For stroke sorting, the four
		/// listed LCIDs gain 0x20000, e.g. 2052 (0x804) becomes 0x20804. For other methods, LCID
		/// 1028 is replaced by a fixed culture. Any other culture is left as passed in.
		/// </summary>
		private static void UpdateSortCultureCore(ref CultureInfo culture, Sorting.SortMethod sortMethod)
		{
			if (sortMethod == Sorting.SortMethod.Stroke)
			{
				switch (culture.LCID)
				{
					case 2052:  // Chinese - PRC
					case 3076:  // Chinese - Hong Kong SAR
					case 4100:  // Chinese - Singapore SAR
					case 5124: // Chinese - Macao SAR
						// Stroke count
						culture = new CultureInfo(0x20000 + culture.LCID);
						return;
				}
			}
			else
			{
				if (culture.LCID == 1028)
					culture = new CultureInfo(0x30404);
			}
		}

		#endregion //UpdateSortCultureCore

		#endregion Methods
	}

	#endregion Utilities Class

	#region Secure String Extensions


	internal static partial class Utilities
	{
		#region Methods

		#region ExtractSecureStringUnicode

		/// <summary>
		/// Copies the UTF-16 code units into a managed array of 2 bytes per character without the
		/// terminator, e.g. 3 characters give 6 bytes. Null gives null and an empty string gives an
		/// empty array. The unmanaged copy is zeroed and freed in finally even on failure, and with
		/// throwOnError false a failure returns null.
		/// </summary>
		public static byte[] ExtractSecureStringUnicode(SecureString value, bool throwOnError)
		{
			if (value == null)
				return null;

			int length = value.Length;
			if (length == 0)
				return new byte[0];

			IntPtr zeroCharPtr = IntPtr.Zero;
			try
			{
				zeroCharPtr = Marshal.SecureStringToGlobalAllocUnicode(value);

				byte[] ret = new byte[length * 2];
				Marshal.Copy(zeroCharPtr, ret, 0, ret.Length);

				return ret;
			}
			catch
			{
				if (throwOnError)
					throw;
			}
			finally
			{
				if (zeroCharPtr != IntPtr.Zero)
				{
					Marshal.ZeroFreeGlobalAllocUnicode(zeroCharPtr);
				}
			}

			// If returning from an exception is allowed, this will just return null.
			return null;
		}

		#endregion ExtractSecureStringUnicode

		#region GetByte

		/// <summary>
		/// Returns the byte at index and advances the index, so repeated calls walk through the
		/// buffer in order.
		/// </summary>
		internal static byte GetByte(byte[] bytes, ref int index)
		{
			return bytes[index++];
		}

		#endregion GetByte

		#region GetPasswordUnicode

		/// <summary>
		/// A plain password wins when both are given; either one is turned into UTF-16 bytes. A
		/// failure in the secure path throws instead of returning null, and the result is null only
		/// when neither password is given.
		/// </summary>
		public static byte[] GetPasswordUnicode(string password, SecureString passwordSecure)
		{
			if (password != null)
				return Encoding.Unicode.GetBytes(password);

			if (passwordSecure != null)
				return Utilities.ExtractSecureStringUnicode(passwordSecure, true);

			return null;
		}

		#endregion GetPasswordUnicode

		#region GetUInt16

		/// <summary>
		/// Reads two bytes in BitConverter's byte order and advances index by 2. If fewer than 2
		/// bytes are left, the call throws and index is not changed.
		/// </summary>
		internal static UInt16 GetUInt16(byte[] bytes, ref int index)
		{
			UInt16 value = BitConverter.ToUInt16(bytes, index);
			index += 2;

			return value;
		}

		#endregion GetUInt16

		#region GetUInt32

		/// <summary>
		/// The same as GetUInt16 with 4 bytes: the index advances only after a successful read.
		/// </summary>
		internal static UInt32 GetUInt32(byte[] bytes, ref int index)
		{
			UInt32 value = BitConverter.ToUInt32(bytes, index);
			index += 4;

			return value;
		}

		#endregion GetUInt32

		#endregion Methods
	}
	#endregion Secure String Extensions

	#region Bit Manipulation


	internal static partial class Utilities
	{
		#region Methods
		#region AddBits

		#region Byte

		/// <summary>
		/// ORs valueToAdd, shifted to firstBitIndex, into value while keeping the bits already set;
		/// to replace a field, clear it with ClearBits first. E.g. value 0, valueToAdd 3 and
		/// firstBitIndex 2 give 12.
		/// </summary>
		internal static void AddBits(ref byte value, int valueToAdd, int firstBitIndex, int lastBitIndex)
		{
			value |= unchecked((byte)(valueToAdd << firstBitIndex));
		}

		#endregion //Byte
		#region UInt16

		internal static void AddBits(ref ushort value, int valueToAdd, int firstBitIndex, int lastBitIndex)
		{
			value |= unchecked((ushort)(valueToAdd << firstBitIndex));
		}
		#endregion //UInt16
		#region UInt32

		internal static void AddBits(ref uint value, int valueToAdd, int firstBitIndex, int lastBitIndex)
		{
			value |= unchecked((uint)(valueToAdd << firstBitIndex));
		}

		#endregion //UInt32

		#region UInt64

		/// <summary>
		/// Widening to ulong before the shift lets a field start above bit 31.
		/// </summary>
		internal static void AddBits(ref ulong value, int valueToAdd, int firstBitIndex, int lastBitIndex)
		{
			value |= unchecked((ulong)valueToAdd << firstBitIndex);
		}

		#endregion //UInt64


		#endregion //AddBits

		#region ApplyShade

		/// <summary>
		/// Scales a color in linear light: each channel goes from sRGB to linear, is multiplied by
		/// shade and clamped to 0..1, then is converted back and rounded. E.g. shade 0.5 on a
		/// channel of 255 gives linear 0.5, which maps back to about 0.735, or 188. The result is
		/// always opaque.
		/// </summary>
		public static Color ApplyShade(this Color value, double shade)
		{
			double R = RGBToLinearRGB(value.R / 255d);
			double G = RGBToLinearRGB(value.G / 255d);
			double B = RGBToLinearRGB(value.B / 255d);

			double shadedR = ((R * shade) < 0.0) ? 0.0 : (((R * shade) > 1d) ? 1d : R * shade);
			double shadedG = ((G * shade) < 0.0) ? 0.0 : (((G * shade) > 1d) ? 1d : G * shade);
			double shadedB = ((B * shade) < 0.0) ? 0.0 : (((B * shade) > 1d) ? 1d : B * shade);

			double r = LinearRGBToRGB(shadedR);
			double g = LinearRGBToRGB(shadedG);
			double b = LinearRGBToRGB(shadedB);

			return Color.FromArgb(RGBMAX,
				unchecked((byte)MathUtilities.MidpointRoundingAwayFromZero(r * 255d)),
				unchecked((byte)MathUtilities.MidpointRoundingAwayFromZero(g * 255d)),
				unchecked((byte)MathUtilities.MidpointRoundingAwayFromZero(b * 255d))
				);
		}

		/// <summary>
		/// sRGB decoding, with inputs below 0 or above 1 clamped.
		/// </summary>
		private static double RGBToLinearRGB(double value)
		{
			if (value < 0)
				return 0;
			else if (value <= 0.04045)
				return value / 12.92;
			else if (value <= 1)
				return Math.Pow((value + 0.055) / 1.055, 2.4);
			else
				return 1.0;
		}

		/// <summary>
		/// sRGB encoding, the inverse of RGBToLinearRGB; the exponent 5/12 equals 1/2.4.
		/// </summary>
		private static double LinearRGBToRGB(double value)
		{
			if (value < 0)
				return 0;
			else if (value <= 0.0031308)
				return value * 12.92;
			else if (value < 1d)
				return 1.055 * Math.Pow(value, 5d / 12d) - 0.055;
			else
				return 1.0;
		}

		#endregion //ApplyShade

		#region ApplyTint

		/// <summary>
		/// Changes only lightness, on the 0..HLSMAX scale, and keeps hue and saturation. A negative
		/// tint scales L by (1 + tint); a positive tint moves L toward HLSMAX. E.g. L 120 with tint
		/// 0.5 gives 60 + (240 - 120) = 180, and with tint -0.5 gives 60. Tint 0 returns the color
		/// untouched.
		/// </summary>
		public static Color ApplyTint(this Color baseColor, double tint)
		{
			if (tint == 0d)
				return baseColor;

			int H, S, L;
			ConvertRGBToHLS(baseColor, out H, out L, out S);

			int oldL = L;
			if (tint < 0)
			{
				L = (int)MathUtilities.Truncate(oldL * (1 + tint));
			}
			else if (tint > 0)
			{
				L = (int)MathUtilities.Truncate(oldL * (1 - tint)) + (HLSMAX - (int)MathUtilities.Truncate(HLSMAX * (1 - tint)));
			}

			return ConvertHLSToRGB(H, L, S);
		}

		#endregion //ApplyTint

		#region BinarySearch

		#region List

		/// <summary>
		/// Returns the index of a match, or the bitwise complement of the insertion point when
		/// there is none; e.g. searching 5 in [1,3,7] returns ~2, that is -3. The list must be
		/// sorted by the same comparer, and with duplicates any matching index may come back.
		/// </summary>
		public static int BinarySearch<T>(IList<T> list, T value, IComparer<T> comparer)
		{
			int lowerBound = 0;
			int upperBound = list.Count - 1;

			while (lowerBound <= upperBound)
			{
				// Midpoint written this way so that adding large bounds cannot overflow.
				int index = lowerBound + (upperBound - lowerBound) / 2;
				T item = list[index];

				int compare = comparer.Compare(item, value);
				if (compare == 0)
					return index;

				if (compare < 0)
					lowerBound = index + 1;
				else
					upperBound = index - 1;
			}

			return ~lowerBound;
		}
		#endregion List

		#region List<WeakReference>

		/// <summary>
		/// Entries whose targets have been collected are removed from the list when they are
		/// reached, so the list shrinks during the search. On a match foundValue is set; with
		/// allowDuplicates the index comes back complemented, which callers read as an insertion
		/// point next to the equal item.
		/// </summary>
		public static int BinarySearch<T>(List<WeakReference> weakReferences, T value, IComparer<T> comparer, bool allowDuplicates, out T foundValue)
		{
			int lowerBound = 0;
			int upperBound = weakReferences.Count - 1;

			while (lowerBound <= upperBound)
			{
				int index = lowerBound + (upperBound - lowerBound) / 2;
				T item = (T)GetWeakReferenceTarget(weakReferences[index]);

				if ((object)item == null)
				{
					// Items above the removed one shift down by one, so lowering the upper bound
					// by one still covers every remaining item.
					weakReferences.RemoveAt(index);
					upperBound--;
					continue;
				}

				int compare = comparer.Compare(item, value);
				if (compare == 0)
				{
					foundValue = item;

					if (allowDuplicates)
					{
						return ~index;
					}

					// This should leave the item in the found value so we can tell if the style is the same before
					// removing it from the base style as a conflict.
					return index;
				}

				if (compare < 0)
					lowerBound = index + 1;
				else
					upperBound = index - 1;
			}

			foundValue = default(T);
			return ~lowerBound;
		}
		#endregion List<WeakReference>

		#endregion BinarySearch

		#region ClearBits

		#region Byte

		/// <summary>
		/// Clears bits firstBitIndex through lastBitIndex inclusive; e.g. bits 2 to 4 give count 3
		/// and mask 28 (0x1C), so 0xFF becomes 0xE3.
		/// </summary>
		internal static void ClearBits(ref byte value, int firstBitIndex, int lastBitIndex)
		{
			int count = lastBitIndex - firstBitIndex + 1;
			int usedBits = ((1 << count) - 1) << firstBitIndex;

			value &= unchecked((byte)~usedBits);
		}

		#endregion //Byte

		#region UInt16

		internal static void ClearBits(ref ushort value, int firstBitIndex, int lastBitIndex)
		{
			int count = lastBitIndex - firstBitIndex + 1;
			int usedBits = ((1 << count) - 1) << firstBitIndex;

			value &= unchecked((ushort)~usedBits);
		}

		#endregion //UInt16

		#region UInt32

		internal static void ClearBits(ref uint value, int firstBitIndex, int lastBitIndex)
		{
			int count = lastBitIndex - firstBitIndex + 1;
			uint usedBits = (unchecked((uint)1 << count) - 1) << firstBitIndex;

			value &= ~usedBits;
		}

		#endregion //UInt32

		#region UInt64

		internal static void ClearBits(ref ulong value, int firstBitIndex, int lastBitIndex)
		{
			int count = lastBitIndex - firstBitIndex + 1;
			ulong usedBits = unchecked((ulong)((1 << count) - 1) << firstBitIndex);

			value &= ~usedBits;
		}

		#endregion //UInt64

		#endregion //ClearBits

		#region CleanUri

		public static Uri CleanUri(this Uri uri)
		{
			if (!uri.IsAbsoluteUri)
				return uri;

			string originalString = uri.OriginalString;

			if (!originalString.StartsWith("file://"))
				return uri;

			originalString = originalString.Substring("file://".Length);

			if (originalString.Length > 0 && originalString[0] == '/')
				originalString = originalString.Substring(1);

			return new Uri(originalString, UriKind.RelativeOrAbsolute);
		}

		#endregion // CleanUri

		#region PathDirectorySeparatorChar

		// The separator of file system paths, and the one of paths in URIs.
		public static readonly char PathDirectorySeparatorChar = Path.DirectorySeparatorChar;
		public const char URIPathDirectorySeparatorChar = '/';

		#endregion // PathDirectorySeparatorChar

		#region Color

		#region ColorFromArgb

		public static Color ColorFromArgb(int argb)
		{
			return Color.FromArgb(argb);
		}

		/// <summary>
		/// Always opaque, with alpha fixed at 255.
		/// </summary>
		public static Color ColorFromArgb(byte r, byte g, byte b)
		{
			return Color.FromArgb(RGBMAX, r, g, b);
		}

		#endregion ColorFromArgb

		#region ColorIsEmpty

		public static bool ColorIsEmpty(Color color)
		{
			return color.IsEmpty;
		}

		#endregion //ColorIsEmpty

		#region ColorIsSystem

		public static bool ColorIsSystem(Color color)
		{
			return SystemColorsInternal.IsDefined(color);
		}

		#endregion ColorIsSystem

		#region ColorToArgb

		public static int ColorToArgb(Color color)
		{
			return color.ToArgb();
		}

		#endregion ColorToArgb

		#region ColorToHtml

		public static string ColorToHtml(Color color)
		{
			return ColorTranslator.ToHtml(color);
		}

		#endregion ColorToHtml

		#region ToNative

		public static Color ToNative(this System.Drawing.Color color)
		{
			return color;
		}

		#endregion //ToNative

		#region ToStorage

		public static Color ToStorage(this System.Drawing.Color color)
		{
			return color;
		}

		#endregion //ToStorage

		#endregion //Color

		#region CompareFillsForSortOrFilter

		/// <summary>
		/// Decides whether a cell's fill matches a sort or filter fill. With a workbook, both fills
		/// are resolved against it first. Two pattern fills where the cell's style is None match
		/// only if the expected style is None too. When the cell's style is Solid, they match only
		/// if the expected fill is also Solid with the same background color. Every other case uses
		/// full equality.
		/// </summary>
		public static bool CompareFillsForSortOrFilter(Workbook workbook, WorksheetCellFormatData cellFormat, CellFill expectedFill)
		{
			CellFill cellFill = cellFormat.FillResolved;
			if (workbook != null)
			{
				cellFill = cellFill.ToResolvedColorFill(workbook);
				expectedFill = expectedFill.ToResolvedColorFill(workbook);
			}

			CellFillPattern cellFillPattern = cellFill as CellFillPattern;
			CellFillPattern expectedFillPattern = expectedFill as CellFillPattern;
			if (cellFillPattern != null && expectedFillPattern != null)
			{
				if (cellFillPattern.PatternStyle == FillPatternStyle.None)
				{
					return expectedFillPattern.PatternStyle == FillPatternStyle.None;
				}
				else if (cellFillPattern.PatternStyle == FillPatternStyle.Solid)
				{
					// When the pattern style is solid, the background color is the one rendered. However, when the pattern style is 
					// anything else, the background color is rendered over a white background (just like the pattern which is rendered over
					// a background which is the foreground color). Thus comparing background colors doesn't make any sense.
					return expectedFillPattern.PatternStyle == FillPatternStyle.Solid &&
						cellFillPattern.BackgroundColorInfo == expectedFillPattern.BackgroundColorInfo;
				}
			}

			return cellFill.Equals(expectedFill);
		}

		#endregion CompareFillsForSortOrFilter

		#region CompareFontColorsForSortOrFilter

		/// <summary>
		/// When a workbook is given, both colors are resolved against it before comparing; without
		/// one, the stored color infos are compared as they are.
		/// </summary>
		public static bool CompareFontColorsForSortOrFilter(Workbook workbook, WorksheetCellFormatData cellFormat, WorkbookColorInfo expectedFontColor)
		{
			WorkbookColorInfo fontColorInfo = cellFormat.FontColorInfoResolved;
			if (workbook != null)
			{
				fontColorInfo = fontColorInfo.ToResolved(workbook, true);
				expectedFontColor = expectedFontColor.ToResolved(workbook, true);
			}

			return fontColorInfo.Equals(expectedFontColor);
		}

		#endregion CompareFontColorsForSortOrFilter


		#endregion Methods
	}

	#endregion Bit Manipulation Extensions

}
