/*
 * Declares the Win32 GDI structures and the font-enumeration callback type, imports five gdi32
 * functions, and exposes each one only through a public ...Api wrapper that passes the caller's
 * handles through unchanged and returns the raw Win32 result. The caller owns every device context
 * and object handle. CopyMemoryApi makes no native call: it copies between unmanaged pointers in
 * managed code and keeps both handle owners alive until the copy ends.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The Windows GDI and kernel calls the library makes. Where a platform lacks them, the calls throw
	/// DllNotFoundException (on Mono the library's dllmap sends gdi32 to a library that does not exist) and the
	/// callers measure or enumerate in managed code instead.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	internal static class NativeWindowMethods
	{
		#region Structures

		/// <summary>
		/// Mirrors the LOGFONTW layout field for field. Sequential layout keeps the declared order,
		/// and the Unicode character set stores the face name as UTF-16, so fields must not be
		/// added, removed or reordered.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		internal struct LOGFONT
		{
			public int lfHeight;
			public int lfWidth;
			public int lfEscapement;
			public int lfOrientation;
			public int lfWeight;
			public byte lfItalic;
			public byte lfUnderline;
			public byte lfStrikeOut;
			public byte lfCharSet;
			public byte lfOutPrecision;
			public byte lfClipPrecision;
			public byte lfQuality;
			public byte lfPitchAndFamily;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string lfFaceName;
		}

		/// <summary>
		/// This is what an EnumFontFamiliesEx callback receives: a LOGFONT followed by inline
		/// full-name, style and script strings of 64, 32 and 32 characters.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		internal struct ENUMLOGFONTEX
		{
			public LOGFONT elfLogFont;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
			public string elfFullName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string elfStyle;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string elfScript;
		}

		/// <summary>
		/// Mirrors TEXTMETRICW. Under the Unicode character set the char fields are two bytes each,
		/// which matches the W entry point that fills this struct.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		internal struct TEXTMETRIC
		{
			public int tmHeight;
			public int tmAscent;
			public int tmDescent;
			public int tmInternalLeading;
			public int tmExternalLeading;
			public int tmAveCharWidth;
			public int tmMaxCharWidth;
			public int tmWeight;
			public int tmOverhang;
			public int tmDigitizedAspectX;
			public int tmDigitizedAspectY;
			public char tmFirstChar;
			public char tmLastChar;
			public char tmDefaultChar;
			public char tmBreakChar;
			public byte tmItalic;
			public byte tmUnderlined;
			public byte tmStruckOut;
			public byte tmPitchAndFamily;
			public byte tmCharSet;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct RECT
		{
			public int left;
			public int top;
			public int right;
			public int bottom;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct POINT
		{
			public int x;
			public int y;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct PANOSE
		{
			public byte bFamilyType;
			public byte bSerifStyle;
			public byte bWeight;
			public byte bProportion;
			public byte bContrast;
			public byte bStrokeVariation;
			public byte bArmStyle;
			public byte bLetterform;
			public byte bMidline;
			public byte bXHeight;
		}

		/// <summary>
		/// Mirrors OUTLINETEXTMETRICW. TEXTMETRIC, PANOSE, RECT and POINT are nested by value in
		/// GDI's order, and otmFiller is the pad byte after the text metrics.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		internal struct OUTLINETEXTMETRIC
		{
			public uint otmSize;
			public TEXTMETRIC otmTextMetrics;
			public byte otmFiller;
			public PANOSE otmPanoseNumber;
			public uint otmfsSelection;
			public uint otmfsType;
			public int otmsCharSlopeRise;
			public int otmsCharSlopeRun;
			public int otmItalicAngle;
			public uint otmEMSquare;
			public int otmAscent;
			public int otmDescent;
			public uint otmLineGap;
			public uint otmsCapEmHeight;
			public uint otmsXHeight;
			public RECT otmrcFontBox;
			public int otmMacAscent;
			public int otmMacDescent;
			public uint otmMacLineGap;
			public uint otmusMinimumPPEM;
			public POINT otmptSubscriptSize;
			public POINT otmptSubscriptOffset;
			public POINT otmptSuperscriptSize;
			public POINT otmptSuperscriptOffset;
			public uint otmsStrikeoutSize;
			public int otmsStrikeoutPosition;
			public int otmsUnderscoreSize;
			public int otmsUnderscorePosition;
			public IntPtr otmpFamilyName;
			public IntPtr otmpFaceName;
			public IntPtr otmpStyleName;
			public IntPtr otmpFullName;
		}

		#endregion //Structures

		#region Delegates

		/// <summary>
		/// This is the callback shape for EnumFontFamiliesEx. Each font is copied into the
		/// ENUMLOGFONTEX passed by ref, the text-metric pointer stays unmarshaled, and a non-zero
		/// return continues the enumeration while zero stops it.
		/// </summary>
		internal delegate int EnumFontFamExProc(ref ENUMLOGFONTEX lpelfe, IntPtr lpntme, int fontType, IntPtr lParam);

		#endregion //Delegates

		#region gdi32

		[DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
		private static extern bool DeleteObject(IntPtr hObject);

		/// <summary>
		/// The W export is named explicitly so that the Unicode structures above match the function
		/// that fills them.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "EnumFontFamiliesExW", CharSet = CharSet.Unicode)]
		private static extern int EnumFontFamiliesEx(IntPtr hdc, IntPtr lpLogfont, EnumFontFamExProc lpEnumFontFamExProc, IntPtr lParam, int dwFlags);

		[DllImport("gdi32.dll", EntryPoint = "GetOutlineTextMetricsW", CharSet = CharSet.Unicode)]
		private static extern uint GetOutlineTextMetrics(IntPtr hdc, uint cbData, out OUTLINETEXTMETRIC lpOTM);

		[DllImport("gdi32.dll", EntryPoint = "GetTextMetricsW", CharSet = CharSet.Unicode)]
		private static extern bool GetTextMetrics(IntPtr hdc, out TEXTMETRIC lptm);

		/// <summary>
		/// Returns the object that was selected into the device context before, which a caller
		/// keeps so it can select it back later.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "SelectObject")]
		private static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

		#endregion //gdi32

		#region Methods

		/// <summary>
		/// Copies <paramref name="length"/> bytes between unmanaged buffers. The copy is made in managed code, which every
		/// platform can run.
		/// </summary>
		[SecurityCritical]
		public static unsafe void CopyMemoryApi(HandleRef destination, HandleRef source, uint length)
		{
			// MemoryCopy takes the source first. Passing length as the destination size as well
			// means the copy is always allowed and exactly length bytes move.
			Buffer.MemoryCopy((void*)source.Handle, (void*)destination.Handle, length, length);
			// Keeping each HandleRef wrapper reachable until after the copy stops the object that
			// owns the memory from being collected or finalized while its raw pointer is still in
			// use.
			GC.KeepAlive(destination.Wrapper);
			GC.KeepAlive(source.Wrapper);
		}

		[SecurityCritical]
		public static bool DeleteObjectApi(IntPtr hObject)
		{
			return DeleteObject(hObject);
		}

		[SecurityCritical]
		public static int EnumFontFamiliesExApi(IntPtr hdc, IntPtr lpLogfont, EnumFontFamExProc lpEnumFontFamExProc, IntPtr lParam, int dwFlags)
		{
			return EnumFontFamiliesEx(hdc, lpLogfont, lpEnumFontFamExProc, lParam, dwFlags);
		}

		[SecurityCritical]
		public static uint GetOutlineTextMetricsApi(IntPtr hdc, out OUTLINETEXTMETRIC lpOTM)
		{
			// cbData is the marshaled size of the managed OUTLINETEXTMETRIC, so GDI is told the
			// buffer holds just the fixed fields declared above. GDI's return value is passed back
			// unchanged, and zero means failure.
			return GetOutlineTextMetrics(hdc, (uint)Marshal.SizeOf(typeof(OUTLINETEXTMETRIC)), out lpOTM);
		}

		[SecurityCritical]
		public static bool GetTextMetricsApi(IntPtr hdc, out TEXTMETRIC lptm)
		{
			return GetTextMetrics(hdc, out lptm);
		}

		[SecurityCritical]
		public static IntPtr SelectObjectApi(IntPtr hdc, IntPtr hgdiobj)
		{
			return SelectObject(hdc, hgdiobj);
		}

		#endregion //Methods
	}
}
