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

		/// <summary>
		/// The text of a t element, with its white space as it was written and its escaped characters (_xHHHH_) read.
		/// </summary>
		public static void ReadTElement(XmlPartManagerBase pm, out string value)
		{
			value = ST_Xstring.Decode(pm.XmlReadManager.CurrentElementValue) ?? string.Empty;
		}

		#endregion // Shared strings and rich text

		#region Fonts

		// b, i and strike are CT_BooleanProperty: val defaults to true.
		public static void ReadBElement(XmlPartManagerBase pm, out bool val)
		{
			val = ReadBoolean(pm, "val", true);
		}

		public static void ReadIElement(XmlPartManagerBase pm, out bool val)
		{
			val = ReadBoolean(pm, "val", true);
		}

		public static void ReadStrikeElement(XmlPartManagerBase pm, out bool val)
		{
			val = ReadBoolean(pm, "val", true);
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
			val = ReadDouble(pm, "val", 0);
		}

		public static void ReadNameElement(XmlPartManagerBase pm, out string val)
		{
			val = ReadAttribute(pm, "val");
		}

		public static void ReadColorElement(XmlPartManagerBase pm, out bool? auto, out uint? indexed, out string rgb, out uint? theme, out double tint)
		{
			ReadColorAttributes(pm, out auto, out indexed, out rgb, out theme, out tint);
		}

		#endregion // Fonts

		#region Number formats, fills, formats and styles

		public static void ReadNumFmtElement(XmlPartManagerBase pm, out uint numFmtId, out string formatCode)
		{
			numFmtId = ReadUInt(pm, "numFmtId", 0);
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
			ReadColorAttributes(pm, out auto, out indexed, out rgb, out theme, out tint);
		}

		public static void ReadBgColorElement(XmlPartManagerBase pm, out bool? auto, out uint? indexed, out string rgb, out uint? theme, out double tint)
		{
			ReadColorAttributes(pm, out auto, out indexed, out rgb, out theme, out tint);
		}

		/// <summary>
		/// A cell format (xf) of cellStyleXfs or cellXfs; xfId is null when missing (always so in cellStyleXfs).
		/// </summary>
		public static void ReadXfElement(XmlPartManagerBase pm, out uint numFmtId, out uint fontId, out uint fillId, out uint borderId, out uint? xfId)
		{
			numFmtId = ReadUInt(pm, "numFmtId", 0);
			fontId = ReadUInt(pm, "fontId", 0);
			fillId = ReadUInt(pm, "fillId", 0);
			borderId = ReadUInt(pm, "borderId", 0);
			xfId = ReadNullableUInt(pm, "xfId");
		}

		public static void ReadAlignmentElement(XmlPartManagerBase pm, out bool wrapText)
		{
			wrapText = ReadBoolean(pm, "wrapText", false);
		}

		public static void ReadCellStyleElement(XmlPartManagerBase pm, out string name, out uint xfId, out uint? builtinId)
		{
			name = ReadAttribute(pm, "name");
			xfId = ReadUInt(pm, "xfId", 0);
			builtinId = ReadNullableUInt(pm, "builtinId");
		}

		#endregion // Number formats, fills, formats and styles

		#endregion // Read

		#region Write

		#region Shared strings and rich text

		public static void WriteSstElement(XmlPartManagerBase pm, uint count, uint uniqueCount)
		{
			pm.XmlWriteManager.WriteStartElement(Instance, "sst", true);
			WriteAttribute(pm, "count", count);
			WriteAttribute(pm, "uniqueCount", uniqueCount);
		}

		public static void WriteSiElement(XmlPartManagerBase pm)
		{
			StartElement(pm, "si");
		}

		/// <summary>
		/// Starts a t element and writes its escaped text, keeping white space at either end or any line break with xml:space.
		/// </summary>
		public static void WriteTElement(XmlPartManagerBase pm, string value)
		{
			StartElement(pm, "t");

			if (value.Length > 0 && (char.IsWhiteSpace(value[0]) || char.IsWhiteSpace(value[value.Length - 1]) || value.IndexOf('\n') >= 0))
				XmlNamespace.WriteSpacePreserveAttribute(pm.XmlWriteManager);

			pm.XmlWriteManager.WriteString(ST_Xstring.Encode(value));
		}

		#endregion // Shared strings and rich text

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
			StartElement(pm, "numFmt");
			WriteAttribute(pm, "numFmtId", numFmtId);
			pm.XmlWriteManager.WriteAttribute("formatCode", formatCode);
		}

		public static void WriteFontsElement(XmlPartManagerBase pm, uint count)
		{
			WriteStylesCollectionElement(pm, "fonts", count);
		}

		public static void WriteFontElement(XmlPartManagerBase pm)
		{
			StartElement(pm, "font");
		}

		// b, i and strike are written only when set, so their val stays at its default (true).
		public static void WriteBElement(XmlPartManagerBase pm)
		{
			StartElement(pm, "b");
		}

		public static void WriteIElement(XmlPartManagerBase pm)
		{
			StartElement(pm, "i");
		}

		public static void WriteStrikeElement(XmlPartManagerBase pm)
		{
			StartElement(pm, "strike");
		}

		public static void WriteUElement(XmlPartManagerBase pm, string val)
		{
			StartElement(pm, "u");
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
			StartColorElement(pm, "color", auto, indexed, rgb, theme, tint);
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
			StartElement(pm, "fill");
		}

		public static void WritePatternFillElement(XmlPartManagerBase pm, string patternType)
		{
			StartElement(pm, "patternFill");
			pm.XmlWriteManager.WriteAttribute("patternType", patternType);
		}

		public static void WriteFgColorElement(XmlPartManagerBase pm, bool? auto, uint? indexed, string rgb, uint? theme, double tint)
		{
			StartColorElement(pm, "fgColor", auto, indexed, rgb, theme, tint);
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
			StartElement(pm, "border");

			foreach (string side in new[] { "left", "right", "top", "bottom", "diagonal" })
			{
				StartElement(pm, side);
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
			StartElement(pm, "xf");
			WriteAttribute(pm, "numFmtId", numFmtId);
			WriteAttribute(pm, "fontId", fontId);
			WriteAttribute(pm, "fillId", fillId);
			WriteAttribute(pm, "borderId", borderId);
			WriteAttribute(pm, "xfId", xfId);
			WriteAttribute(pm, "applyNumberFormat", applyNumberFormat, false);
			WriteAttribute(pm, "applyFont", applyFont, false);
			WriteAttribute(pm, "applyFill", applyFill, false);
			WriteAttribute(pm, "applyAlignment", applyAlignment, false);
		}

		public static void WriteAlignmentElement(XmlPartManagerBase pm, bool wrapText)
		{
			StartElement(pm, "alignment");
			WriteAttribute(pm, "wrapText", wrapText, false);
		}

		public static void WriteCellStylesElement(XmlPartManagerBase pm, uint count)
		{
			WriteStylesCollectionElement(pm, "cellStyles", count);
		}

		public static void WriteCellStyleElement(XmlPartManagerBase pm, string name, uint xfId, uint? builtinId)
		{
			StartElement(pm, "cellStyle");
			pm.XmlWriteManager.WriteAttribute("name", name);
			WriteAttribute(pm, "xfId", xfId);
			WriteAttribute(pm, "builtinId", builtinId);
		}

		public static void WriteDxfsElement(XmlPartManagerBase pm, uint count)
		{
			WriteStylesCollectionElement(pm, "dxfs", count);
		}

		public static void WriteDxfElement(XmlPartManagerBase pm)
		{
			StartElement(pm, "dxf");
		}

		#endregion // Style sheet

		#region Write helpers

		private static void WriteStylesCollectionElement(XmlPartManagerBase pm, string localName, uint count)
		{
			StartElement(pm, localName);
			WriteAttribute(pm, "count", count);
		}

		private static void WriteStylesValElement(XmlPartManagerBase pm, string localName, string val)
		{
			StartElement(pm, localName);
			pm.XmlWriteManager.WriteAttribute("val", val);
		}

		#endregion // Write helpers

		#endregion // Write
	}
}
