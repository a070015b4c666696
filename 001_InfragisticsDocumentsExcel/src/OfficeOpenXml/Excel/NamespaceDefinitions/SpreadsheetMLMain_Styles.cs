using System.Globalization;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions
{
	// The elements of the shared-string table part (sst) and of the styles part (styleSheet), with the rich-text run
	// elements that inline strings of cells share with them.
	internal sealed partial class SpreadsheetMLMain
	{
		#region Read

		#region Shared strings and rich text

		public static void ReadSstElement(XmlPartManagerBase pm, out uint? count, out uint? uniqueCount)
		{
			count = ReadLenientUInt(pm, "count");
			uniqueCount = ReadLenientUInt(pm, "uniqueCount");
		}

		/// <summary>
		/// The text of a t element, with its white space as it was written and its escaped characters (_xHHHH_) read.
		/// </summary>
		public static void ReadTElement(XmlPartManagerBase pm, out string value)
		{
			value = ST_Xstring.Decode(pm.XmlReadManager.CurrentElementValue) ?? string.Empty;
		}

		#endregion //Shared strings and rich text

		#region Fonts

		// b, i and strike are CT_BooleanProperty: val defaults to true.
		public static void ReadBElement(XmlPartManagerBase pm, out bool val)
		{
			val = ReadLenientBoolean(pm, "val", true);
		}

		public static void ReadIElement(XmlPartManagerBase pm, out bool val)
		{
			val = ReadLenientBoolean(pm, "val", true);
		}

		public static void ReadStrikeElement(XmlPartManagerBase pm, out bool val)
		{
			val = ReadLenientBoolean(pm, "val", true);
		}

		/// <summary>
		/// The underline of a font: single, double, singleAccounting, doubleAccounting or none (single when missing).
		/// </summary>
		public static void ReadUElement(XmlPartManagerBase pm, out string val)
		{
			val = ReadAttribute(pm, "val") ?? "single";
		}

		/// <summary>
		/// The vertical alignment of a run: baseline, superscript or subscript.
		/// </summary>
		public static void ReadVertAlignElement(XmlPartManagerBase pm, out string val)
		{
			val = ReadAttribute(pm, "val") ?? "baseline";
		}

		public static void ReadSzElement(XmlPartManagerBase pm, out double val)
		{
			double.TryParse(ReadAttribute(pm, "val"), NumberStyles.Float, CultureInfo.InvariantCulture, out val);
		}

		public static void ReadNameElement(XmlPartManagerBase pm, out string val)
		{
			val = ReadAttribute(pm, "val");
		}

		// The font name of a run property (rPr) is an rFont element.
		public static void ReadRFontElement(XmlPartManagerBase pm, out string val)
		{
			val = ReadAttribute(pm, "val");
		}

		public static void ReadColorElement(XmlPartManagerBase pm, out bool? auto, out uint? indexed, out string rgb, out uint? theme, out double tint)
		{
			ReadStylesColorAttributes(pm, out auto, out indexed, out rgb, out theme, out tint);
		}

		#endregion //Fonts

		#region Number formats, fills, formats and styles

		public static void ReadNumFmtElement(XmlPartManagerBase pm, out uint numFmtId, out string formatCode)
		{
			numFmtId = ReadLenientUInt(pm, "numFmtId") ?? 0;
			formatCode = ReadAttribute(pm, "formatCode") ?? string.Empty;
		}

		/// <summary>
		/// The pattern of a pattern fill; none when missing.
		/// </summary>
		public static void ReadPatternFillElement(XmlPartManagerBase pm, out string patternType)
		{
			patternType = ReadAttribute(pm, "patternType") ?? "none";
		}

		public static void ReadFgColorElement(XmlPartManagerBase pm, out bool? auto, out uint? indexed, out string rgb, out uint? theme, out double tint)
		{
			ReadStylesColorAttributes(pm, out auto, out indexed, out rgb, out theme, out tint);
		}

		public static void ReadBgColorElement(XmlPartManagerBase pm, out bool? auto, out uint? indexed, out string rgb, out uint? theme, out double tint)
		{
			ReadStylesColorAttributes(pm, out auto, out indexed, out rgb, out theme, out tint);
		}

		/// <summary>
		/// A cell format (xf) of cellStyleXfs or cellXfs; xfId is null when missing (always so in cellStyleXfs).
		/// </summary>
		public static void ReadXfElement(XmlPartManagerBase pm, out uint numFmtId, out uint fontId, out uint fillId, out uint borderId, out uint? xfId)
		{
			numFmtId = ReadLenientUInt(pm, "numFmtId") ?? 0;
			fontId = ReadLenientUInt(pm, "fontId") ?? 0;
			fillId = ReadLenientUInt(pm, "fillId") ?? 0;
			borderId = ReadLenientUInt(pm, "borderId") ?? 0;
			xfId = ReadLenientUInt(pm, "xfId");
		}

		public static void ReadAlignmentElement(XmlPartManagerBase pm, out bool wrapText)
		{
			wrapText = ReadLenientBoolean(pm, "wrapText", false);
		}

		public static void ReadCellStyleElement(XmlPartManagerBase pm, out string name, out uint xfId, out uint? builtinId)
		{
			name = ReadAttribute(pm, "name");
			xfId = ReadLenientUInt(pm, "xfId") ?? 0;
			builtinId = ReadLenientUInt(pm, "builtinId");
		}

		#endregion //Number formats, fills, formats and styles

		#region Attribute helpers

		// The attributes of a CT_Color element (color, fgColor, bgColor).
		private static void ReadStylesColorAttributes(XmlPartManagerBase pm, out bool? auto, out uint? indexed, out string rgb, out uint? theme, out double tint)
		{
			auto = ReadAttribute(pm, "auto") == null ? (bool?)null : ReadLenientBoolean(pm, "auto", false);
			indexed = ReadLenientUInt(pm, "indexed");
			rgb = ReadAttribute(pm, "rgb");
			theme = ReadLenientUInt(pm, "theme");
			if (!double.TryParse(ReadAttribute(pm, "tint"), NumberStyles.Float, CultureInfo.InvariantCulture, out tint))
				tint = 0;
		}

		#endregion //Attribute helpers

		#endregion //Read

		#region Write

		#region Shared strings and rich text

		public static void WriteSstElement(XmlPartManagerBase pm, uint count, uint uniqueCount)
		{
			pm.XmlWriteManager.WriteStartElement(Instance, "sst", true);
			pm.XmlWriteManager.WriteAttribute("count", ToStylesString(count));
			pm.XmlWriteManager.WriteAttribute("uniqueCount", ToStylesString(uniqueCount));
		}

		public static void WriteSiElement(XmlPartManagerBase pm)
		{
			pm.XmlWriteManager.WriteStartElement(Instance, "si");
		}

		public static void WriteRElement(XmlPartManagerBase pm)
		{
			pm.XmlWriteManager.WriteStartElement(Instance, "r");
		}

		/// <summary>
		/// Starts a t element and writes its escaped text, keeping white space at either end or any line break with xml:space.
		/// </summary>
		public static void WriteTElement(XmlPartManagerBase pm, string value)
		{
			pm.XmlWriteManager.WriteStartElement(Instance, "t");

			if (value.Length > 0 && (char.IsWhiteSpace(value[0]) || char.IsWhiteSpace(value[value.Length - 1]) || value.IndexOf('\n') >= 0))
				XmlNamespace.WriteSpacePreserveAttribute(pm.XmlWriteManager);

			pm.XmlWriteManager.WriteString(ST_Xstring.Encode(value));
		}

		#endregion //Shared strings and rich text

		#region Style sheet

		public static void WriteStyleSheetElement(XmlPartManagerBase pm)
		{
			pm.XmlWriteManager.WriteStartElement(Instance, "styleSheet", true);
		}

		public static void WriteNumFmtsElement(XmlPartManagerBase pm, uint count)
		{
			WriteStylesCollectionElement(pm, "numFmts", count);
		}

		public static void WriteNumFmtElement(XmlPartManagerBase pm, uint numFmtId, string formatCode)
		{
			pm.XmlWriteManager.WriteStartElement(Instance, "numFmt");
			pm.XmlWriteManager.WriteAttribute("numFmtId", ToStylesString(numFmtId));
			pm.XmlWriteManager.WriteAttribute("formatCode", formatCode);
		}

		public static void WriteFontsElement(XmlPartManagerBase pm, uint count)
		{
			WriteStylesCollectionElement(pm, "fonts", count);
		}

		public static void WriteFontElement(XmlPartManagerBase pm)
		{
			pm.XmlWriteManager.WriteStartElement(Instance, "font");
		}

		// b, i and strike are written only when set, so their val stays at its default (true).
		public static void WriteBElement(XmlPartManagerBase pm)
		{
			pm.XmlWriteManager.WriteStartElement(Instance, "b");
		}

		public static void WriteIElement(XmlPartManagerBase pm)
		{
			pm.XmlWriteManager.WriteStartElement(Instance, "i");
		}

		public static void WriteStrikeElement(XmlPartManagerBase pm)
		{
			pm.XmlWriteManager.WriteStartElement(Instance, "strike");
		}

		public static void WriteUElement(XmlPartManagerBase pm, string val)
		{
			pm.XmlWriteManager.WriteStartElement(Instance, "u");
			pm.XmlWriteManager.WriteAttribute("val", val == "single" ? null : val);
		}

		public static void WriteVertAlignElement(XmlPartManagerBase pm, string val)
		{
			WriteStylesValElement(pm, "vertAlign", val);
		}

		public static void WriteSzElement(XmlPartManagerBase pm, double val)
		{
			WriteStylesValElement(pm, "sz", val.ToString("R", CultureInfo.InvariantCulture));
		}

		public static void WriteColorElement(XmlPartManagerBase pm, bool? auto, uint? indexed, string rgb, uint? theme, double tint)
		{
			WriteStylesColorElement(pm, "color", auto, indexed, rgb, theme, tint);
		}

		public static void WriteNameElement(XmlPartManagerBase pm, string val)
		{
			WriteStylesValElement(pm, "name", val);
		}

		public static void WriteFillsElement(XmlPartManagerBase pm, uint count)
		{
			WriteStylesCollectionElement(pm, "fills", count);
		}

		public static void WriteFillElement(XmlPartManagerBase pm)
		{
			pm.XmlWriteManager.WriteStartElement(Instance, "fill");
		}

		public static void WritePatternFillElement(XmlPartManagerBase pm, string patternType)
		{
			pm.XmlWriteManager.WriteStartElement(Instance, "patternFill");
			pm.XmlWriteManager.WriteAttribute("patternType", patternType);
		}

		public static void WriteFgColorElement(XmlPartManagerBase pm, bool? auto, uint? indexed, string rgb, uint? theme, double tint)
		{
			WriteStylesColorElement(pm, "fgColor", auto, indexed, rgb, theme, tint);
		}

		public static void WriteBordersElement(XmlPartManagerBase pm, uint count)
		{
			WriteStylesCollectionElement(pm, "borders", count);
		}

		/// <summary>
		/// Writes a whole border without lines: its left, right, top, bottom and diagonal elements are empty.
		/// </summary>
		public static void WriteBorderElement(XmlPartManagerBase pm)
		{
			pm.XmlWriteManager.WriteStartElement(Instance, "border");

			foreach (string side in new[] { "left", "right", "top", "bottom", "diagonal" })
			{
				pm.XmlWriteManager.WriteStartElement(Instance, side);
				pm.XmlWriteManager.WriteEndElement();
			}
		}

		public static void WriteCellStyleXfsElement(XmlPartManagerBase pm, uint count)
		{
			WriteStylesCollectionElement(pm, "cellStyleXfs", count);
		}

		public static void WriteCellXfsElement(XmlPartManagerBase pm, uint count)
		{
			WriteStylesCollectionElement(pm, "cellXfs", count);
		}

		/// <summary>
		/// Starts a cell format; xfId is null in cellStyleXfs. The apply flags tell which settings a cell format of cellXfs
		/// sets itself rather than takes from its cell style.
		/// </summary>
		public static void WriteXfElement(XmlPartManagerBase pm, uint numFmtId, uint fontId, uint fillId, uint borderId, uint? xfId,
			bool applyNumberFormat, bool applyFont, bool applyFill, bool applyAlignment)
		{
			pm.XmlWriteManager.WriteStartElement(Instance, "xf");
			pm.XmlWriteManager.WriteAttribute("numFmtId", ToStylesString(numFmtId));
			pm.XmlWriteManager.WriteAttribute("fontId", ToStylesString(fontId));
			pm.XmlWriteManager.WriteAttribute("fillId", ToStylesString(fillId));
			pm.XmlWriteManager.WriteAttribute("borderId", ToStylesString(borderId));
			pm.XmlWriteManager.WriteAttribute("xfId", xfId == null ? null : ToStylesString(xfId.Value));
			pm.XmlWriteManager.WriteAttribute("applyNumberFormat", applyNumberFormat ? "1" : null);
			pm.XmlWriteManager.WriteAttribute("applyFont", applyFont ? "1" : null);
			pm.XmlWriteManager.WriteAttribute("applyFill", applyFill ? "1" : null);
			pm.XmlWriteManager.WriteAttribute("applyAlignment", applyAlignment ? "1" : null);
		}

		public static void WriteAlignmentElement(XmlPartManagerBase pm, bool wrapText)
		{
			pm.XmlWriteManager.WriteStartElement(Instance, "alignment");
			pm.XmlWriteManager.WriteAttribute("wrapText", wrapText ? "1" : null);
		}

		public static void WriteCellStylesElement(XmlPartManagerBase pm, uint count)
		{
			WriteStylesCollectionElement(pm, "cellStyles", count);
		}

		public static void WriteCellStyleElement(XmlPartManagerBase pm, string name, uint xfId, uint? builtinId)
		{
			pm.XmlWriteManager.WriteStartElement(Instance, "cellStyle");
			pm.XmlWriteManager.WriteAttribute("name", name);
			pm.XmlWriteManager.WriteAttribute("xfId", ToStylesString(xfId));
			pm.XmlWriteManager.WriteAttribute("builtinId", builtinId == null ? null : ToStylesString(builtinId.Value));
		}

		public static void WriteDxfsElement(XmlPartManagerBase pm, uint count)
		{
			WriteStylesCollectionElement(pm, "dxfs", count);
		}

		public static void WriteDxfElement(XmlPartManagerBase pm)
		{
			pm.XmlWriteManager.WriteStartElement(Instance, "dxf");
		}

		#endregion //Style sheet

		#region Write helpers

		private static string ToStylesString(uint value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		private static void WriteStylesCollectionElement(XmlPartManagerBase pm, string localName, uint count)
		{
			pm.XmlWriteManager.WriteStartElement(Instance, localName);
			pm.XmlWriteManager.WriteAttribute("count", ToStylesString(count));
		}

		private static void WriteStylesValElement(XmlPartManagerBase pm, string localName, string val)
		{
			pm.XmlWriteManager.WriteStartElement(Instance, localName);
			pm.XmlWriteManager.WriteAttribute("val", val);
		}

		private static void WriteStylesColorElement(XmlPartManagerBase pm, string localName, bool? auto, uint? indexed, string rgb, uint? theme, double tint)
		{
			pm.XmlWriteManager.WriteStartElement(Instance, localName);
			pm.XmlWriteManager.WriteAttribute("auto", auto == null ? null : (auto.Value ? "1" : "0"));
			pm.XmlWriteManager.WriteAttribute("indexed", indexed == null ? null : ToStylesString(indexed.Value));
			pm.XmlWriteManager.WriteAttribute("rgb", rgb);
			pm.XmlWriteManager.WriteAttribute("theme", theme == null ? null : ToStylesString(theme.Value));
			pm.XmlWriteManager.WriteAttribute("tint", tint == 0 ? null : tint.ToString("R", CultureInfo.InvariantCulture));
		}

		#endregion //Write helpers

		#endregion //Write
	}
}
