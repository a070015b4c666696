using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Receives the fonts GDI enumerates and records the family of each face name.
	/// </summary>
	internal class PopulateFontFamilyMappingsHelper
	{
		private readonly Dictionary<string, FontFamilyInternal> _fontFamilies;

		public PopulateFontFamilyMappingsHelper(Dictionary<string, FontFamilyInternal> fontFamilies)
		{
			_fontFamilies = fontFamilies;
		}

		/// <summary>
		/// Records one enumerated font; returns 1 so the enumeration goes on.
		/// </summary>
		public int EnumFontFamExProc(ref NativeWindowMethods.ENUMLOGFONTEX lpelfe, IntPtr lpntme, int fontType, IntPtr lParam)
		{
			string faceName = lpelfe.elfLogFont.lfFaceName;
			if (string.IsNullOrEmpty(faceName) == false)
				_fontFamilies[faceName] = (FontFamilyInternal)(lpelfe.elfLogFont.lfPitchAndFamily >> 4);

			return 1;
		}
	}
}
