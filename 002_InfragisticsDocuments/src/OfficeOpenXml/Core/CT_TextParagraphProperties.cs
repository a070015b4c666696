/*
 * Holds paragraph-level text settings as plain get/set properties with no logic; every property is
 * nullable, so null marks a value that was never set.
 */
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.OfficeOpenXml.Core {
	internal class CT_TextParagraphProperties {




		public System.Nullable<ST_TextMargin> MarL { get; set; }

		public System.Nullable<ST_TextMargin> MarR { get; set; }

		public System.Nullable<ST_TextIndentLevelType> Lvl { get; set; }

		public System.Nullable<ST_TextIndent> Indent { get; set; }

		public System.Nullable<ST_TextAlignType> Algn { get; set; }

		public System.Nullable<ST_Coordinate32> DefTabSz { get; set; }

		/// <summary>
		/// Rtl, EaLnBrk, LatinLnBrk and HangingPunct are three-state: true, false, or null when
		/// unset.
		/// </summary>
		public System.Nullable<bool> Rtl { get; set; }

		public System.Nullable<bool> EaLnBrk { get; set; }

		public System.Nullable<ST_TextFontAlignType> FontAlgn { get; set; }

		public System.Nullable<bool> LatinLnBrk { get; set; }

		public System.Nullable<bool> HangingPunct { get; set; }


	
}

}
