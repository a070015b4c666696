/*
 * Converts between SpreadsheetML main-namespace XML and plain C# values for a worksheet and its
 * child elements, through one shared instance. Each public Write* method starts one element and
 * adds its attributes through private helpers that drop any value equal to the schema default; the
 * caller writes the content and ends the element. Each Read* method fills out-parameters from the
 * element XmlReadManager currently sits on and substitutes those same defaults for absent
 * attributes, so a value read and written again comes back unchanged. Relationship ids go through
 * the relationships namespace, and the Tag constants give namespace-qualified element names.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions
{
	/// <summary>
	/// The SpreadsheetML main namespace: reads the attributes of its elements (the schema's default for a missing one) and
	/// starts its elements with their attributes (the caller writes the content and ends the element).
	/// </summary>
	internal sealed partial class SpreadsheetMLMain : XmlNamespaceDefinitionBase
	{
		/// <summary>
		/// StartElement and WriteRootElement pass this instance, so every element written here
		/// lands in this namespace.
		/// </summary>
		public static readonly SpreadsheetMLMain Instance = new SpreadsheetMLMain();

		private SpreadsheetMLMain() { }

		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			// Strict conformance selects the purl.oclc.org URI; every other conformance class
			// selects the transitional 2006 URI.
			return conformance == ST_ConformanceClass.strict
				? "http://purl.oclc.org/ooxml/spreadsheetml/main"
				: "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
		}

		public override string NamespacePrefix
		{
			get { return "x"; }
		}

		#region Element Names (external links and pivot tables)

		/// <summary>
		/// Ends with a slash, so each Tag below is the strict URI joined to a local name. For
		/// example, VTag is this URI followed by v.
		/// </summary>
		private const string StrictUri = "http://purl.oclc.org/ooxml/spreadsheetml/main/";
		public const string CellTag = StrictUri + "cell";
		public const string ExternalBookTag = StrictUri + "externalBook";
		public const string ExternalLinkTag = StrictUri + "externalLink";
		public const string FormatTag = StrictUri + "format";
		public const string FormatsTag = StrictUri + "formats";
		public const string OleItemTag = StrictUri + "oleItem";
		public const string OleItemsTag = StrictUri + "oleItems";
		public const string OleLinkTag = StrictUri + "oleLink";
		public const string PivotTableDefinitionTag = StrictUri + "pivotTableDefinition";
		public const string RowTag = StrictUri + "row";
		public const string SheetDataTag = StrictUri + "sheetData";
		public const string SheetDataSetTag = StrictUri + "sheetDataSet";
		public const string SheetNameTag = StrictUri + "sheetName";
		public const string SheetNamesTag = StrictUri + "sheetNames";
		public const string VTag = StrictUri + "v";

		#endregion // Element Names (external links and pivot tables)

		#region Attribute and value helpers

		// Writing: an attribute at its schema default is not written; a null value writes nothing.

		private static void StartElement(XmlPartManagerBase pm, string localName)
		{
			// The element stays open after this call for the caller to fill and end.
			pm.XmlWriteManager.WriteStartElement(Instance, localName);
		}

		/// <summary>
		/// Starts the root element of a part: the main namespace is the default namespace and the relationships namespace is declared.
		/// </summary>
		private static void WriteRootElement(XmlPartManagerBase pm, string localName)
		{
			// The true argument makes the main namespace the default one, so child elements need
			// no prefix. The relationships namespace is declared once here for r:id attributes
			// anywhere below the root.
			pm.XmlWriteManager.WriteStartElement(Instance, localName, true);
			pm.XmlWriteManager.WriteNamespaceDeclaration(OfficeDocumentRelationships.Instance, false);
		}

		/// <summary>
		/// Shared by drawing, legacyDrawing, legacyDrawingHF, picture and tablePart, whose only
		/// attribute is an r:id.
		/// </summary>
		private static void WriteRelationshipElement(XmlPartManagerBase pm, string localName, string id)
		{
			StartElement(pm, localName);
			pm.XmlWriteManager.WriteAttribute(OfficeDocumentRelationships.Instance, "id", id);
		}

		private static void WriteValue(XmlPartManagerBase pm, string value)
		{
			// A null value writes no text and leaves the element empty. Any other text goes
			// through ST_Xstring.Encode, the counterpart of the Decode that the Read methods
			// apply.
			if (value != null)
				pm.XmlWriteManager.WriteString(ST_Xstring.Encode(value));
		}

		private static string ToXmlBoolean(bool value)
		{
			// Booleans are written in numeric form: true becomes "1" and false becomes "0".
			// Reading accepts these and also the words through XmlConvert.ToBoolean.
			return value ? "1" : "0";
		}

		private static void WriteAttribute(XmlPartManagerBase pm, string localName, bool value, bool defaultValue)
		{
			// Omits a flag that equals its default. For example, showGridLines true against a
			// default of true writes nothing, while false writes showGridLines="0".
			if (value != defaultValue)
				pm.XmlWriteManager.WriteAttribute(localName, ToXmlBoolean(value));
		}

		private static void WriteAttribute(XmlPartManagerBase pm, string localName, uint value, uint defaultValue)
		{
			// Forwards to the nullable overload only when the value differs from the default. For
			// example, scale 100 against a default of 100 writes nothing, and 75 writes
			// scale="75".
			if (value != defaultValue)
				WriteAttribute(pm, localName, value);
		}

		private static void WriteAttribute(XmlPartManagerBase pm, string localName, uint? value)
		{
			// Writes nothing when there is no value. A value is written in XmlConvert's invariant
			// form, so the current culture never affects the digits.
			if (value.HasValue)
				pm.XmlWriteManager.WriteAttribute(localName, XmlConvert.ToString(value.Value));
		}

		private static void WriteAttribute(XmlPartManagerBase pm, string localName, ST_Guid value)
		{
			// Writes the braced, upper-case, hyphenated form that ReadGuid's Guid constructor
			// accepts. There is no default check, so an unset ST_Guid still writes an attribute.
			pm.XmlWriteManager.WriteAttribute(localName, ((Guid)value).ToString("B").ToUpperInvariant());
		}

		private static void WriteAttribute(XmlPartManagerBase pm, string localName, double? value)
		{
			// XmlConvert gives the invariant form, so 0.75 is written as "0.75" whatever the
			// thread culture is.
			if (value.HasValue)
				pm.XmlWriteManager.WriteAttribute(localName, XmlConvert.ToString(value.Value));
		}

		private static void WriteEnumAttribute<T>(XmlPartManagerBase pm, string localName, T value, T defaultValue) where T : struct
		{
			// Enum names are written minus their trailing underscores, so default__ becomes
			// "default". ReadEnum reverses this by retrying the text with "__" appended.
			if (!value.Equals(defaultValue))
				pm.XmlWriteManager.WriteAttribute(localName, value.ToString().TrimEnd('_'));
		}

		private static void WriteListAttribute(XmlPartManagerBase pm, string localName, List<string> values)
		{
			// A null or empty list is omitted. Otherwise the items are joined by single spaces, so
			// "A1" and "B2:C3" give "A1 B2:C3", the form ReadList splits.
			if (values != null && values.Count != 0)
				pm.XmlWriteManager.WriteAttribute(localName, string.Join(" ", values));
		}

		private static void WritePasswordAttribute(XmlPartManagerBase pm, ST_UnsignedShortHex? password)
		{
			// Writes four upper-case hex digits with leading zeros, so 0xABC gives "0ABC".
			// ReadPasswordAttribute parses this form back.
			if (password.HasValue)
				pm.XmlWriteManager.WriteAttribute("password", ((ushort)password.Value).ToString("X4", CultureInfo.InvariantCulture));
		}

		private static void WriteHashAttributes(XmlPartManagerBase pm, string algorithmName, string hashValue, string saltValue, uint? spinCount)
		{
			// The three strings are passed through as given. spinCount is skipped when null, so a
			// missing count stays distinguishable from zero when read back.
			pm.XmlWriteManager.WriteAttribute("algorithmName", algorithmName);
			pm.XmlWriteManager.WriteAttribute("hashValue", hashValue);
			pm.XmlWriteManager.WriteAttribute("saltValue", saltValue);
			WriteAttribute(pm, "spinCount", spinCount);
		}

		// Starts a CT_Color element (tabColor, and the colours of the styles part) with its attributes.
		private static void StartColorElement(XmlPartManagerBase pm, string localName, bool? auto, uint? indexed, string rgb, uint? theme, double tint)
		{
			StartElement(pm, localName);
			// Every colour attribute is optional: auto, indexed and theme appear only when they
			// hold a value, and tint appears only when it is non-zero, the default
			// ReadColorAttributes substitutes.
			if (auto.HasValue)
				pm.XmlWriteManager.WriteAttribute("auto", ToXmlBoolean(auto.Value));
			WriteAttribute(pm, "indexed", indexed);
			pm.XmlWriteManager.WriteAttribute("rgb", rgb);
			WriteAttribute(pm, "theme", theme);
			if (tint != 0)
				WriteAttribute(pm, "tint", tint);
		}

		private static void WritePageBreakElement(XmlPartManagerBase pm, string localName, uint count, uint manualBreakCount)
		{
			// Serves both rowBreaks and colBreaks. A count of 0, which is the read default, is not
			// written.
			StartElement(pm, localName);
			WriteAttribute(pm, "count", count, 0);
			WriteAttribute(pm, "manualBreakCount", manualBreakCount, 0);
		}

		private static void WriteProtectedRangeAttributes(XmlPartManagerBase pm, string securityDescriptor, string sqref, string name)
		{
			// The attributes are written in sqref, name, securityDescriptor order, which differs
			// from the parameter order, so callers pass securityDescriptor first.
			pm.XmlWriteManager.WriteAttribute("sqref", sqref);
			pm.XmlWriteManager.WriteAttribute("name", name);
			pm.XmlWriteManager.WriteAttribute("securityDescriptor", securityDescriptor);
		}

		private static void WriteSheetProtectionFlags(XmlPartManagerBase pm, bool sheet, bool objects, bool scenarios, bool formatCells, bool formatColumns, bool formatRows,
			bool insertColumns, bool insertRows, bool insertHyperlinks, bool deleteColumns, bool deleteRows, bool selectLockedCells, bool sort, bool autoFilter,
			bool pivotTables, bool selectUnlockedCells)
		{
			// sheet, objects, scenarios, selectLockedCells and selectUnlockedCells default to
			// false and the other eleven to true, the same defaults ReadSheetProtectionElement
			// uses, so only flags that differ appear.
			WriteAttribute(pm, "sheet", sheet, false);
			WriteAttribute(pm, "objects", objects, false);
			WriteAttribute(pm, "scenarios", scenarios, false);
			WriteAttribute(pm, "formatCells", formatCells, true);
			WriteAttribute(pm, "formatColumns", formatColumns, true);
			WriteAttribute(pm, "formatRows", formatRows, true);
			WriteAttribute(pm, "insertColumns", insertColumns, true);
			WriteAttribute(pm, "insertRows", insertRows, true);
			WriteAttribute(pm, "insertHyperlinks", insertHyperlinks, true);
			WriteAttribute(pm, "deleteColumns", deleteColumns, true);
			WriteAttribute(pm, "deleteRows", deleteRows, true);
			WriteAttribute(pm, "selectLockedCells", selectLockedCells, false);
			WriteAttribute(pm, "sort", sort, true);
			WriteAttribute(pm, "autoFilter", autoFilter, true);
			WriteAttribute(pm, "pivotTables", pivotTables, true);
			WriteAttribute(pm, "selectUnlockedCells", selectUnlockedCells, false);
		}

		// Reading: the current element's attribute in no namespace, or the schema's default when it is missing.

		private static string ReadAttribute(XmlPartManagerBase pm, string localName)
		{
			// Returns the first attribute with this local name and no namespace, so a prefixed
			// attribute such as r:id never matches. Returns null when the attribute is absent.
			foreach (AttributeValue attribute in pm.XmlReadManager.CurrentElementAttributes)
			{
				if (attribute.AttributeName.LocalName == localName && string.IsNullOrEmpty(attribute.AttributeName.NamespaceUri))
					return attribute.Value;
			}

			return null;
		}

		/// <summary>
		/// Reads the r:id attribute of the current element (in the relationships namespace of either conformance class).
		/// </summary>
		private static string ReadRelationshipId(XmlPartManagerBase pm)
		{
			// Matches id in either the transitional or the strict relationships namespace, so
			// parts of both conformance classes yield their r:id. An id attribute with no
			// namespace is ignored.
			foreach (AttributeValue attribute in pm.XmlReadManager.CurrentElementAttributes)
			{
				string namespaceUri = attribute.AttributeName.NamespaceUri;
				if (attribute.AttributeName.LocalName == "id" &&
					(namespaceUri == OfficeDocumentRelationships.Instance.GetNamespaceUri(ST_ConformanceClass.transitional) ||
					namespaceUri == OfficeDocumentRelationships.Instance.GetNamespaceUri(ST_ConformanceClass.strict)))
					return attribute.Value;
			}

			return null;
		}

		private static bool ReadBoolean(XmlPartManagerBase pm, string localName, bool defaultValue)
		{
			string value = ReadAttribute(pm, localName);
			// XmlConvert.ToBoolean accepts "1", "0", "true" and "false" and throws FormatException
			// on anything else. Only a missing attribute yields the default.
			return value == null ? defaultValue : XmlConvert.ToBoolean(value);
		}

		private static uint ReadUInt(XmlPartManagerBase pm, string localName, uint defaultValue)
		{
			// A missing attribute gives the default; for example, an absent colorId reads as 64 in
			// ReadSheetViewElement.
			return ReadNullableUInt(pm, localName) ?? defaultValue;
		}

		private static uint? ReadNullableUInt(XmlPartManagerBase pm, string localName)
		{
			string value = ReadAttribute(pm, localName);
			// XmlConvert.ToUInt32 throws on a negative, fractional or over-range value such as
			// "-1" or "4294967296". Null means the attribute is absent.
			return value == null ? (uint?)null : XmlConvert.ToUInt32(value);
		}

		private static ST_Guid ReadGuid(XmlPartManagerBase pm, string localName)
		{
			string value = ReadAttribute(pm, localName);
			// The Guid constructor accepts the braced form that WriteAttribute produces as well as
			// bare hyphenated digits. A missing attribute gives default(ST_Guid).
			return value == null ? default(ST_Guid) : (ST_Guid)new Guid(value);
		}

		private static double ReadDouble(XmlPartManagerBase pm, string localName, double defaultValue)
		{
			return ReadNullableDouble(pm, localName) ?? defaultValue;
		}

		private static double? ReadNullableDouble(XmlPartManagerBase pm, string localName)
		{
			string value = ReadAttribute(pm, localName);
			return value == null ? (double?)null : XmlConvert.ToDouble(value);
		}

		/// <summary>
		/// Reads an enumerated value; a member named for a C# keyword carries two trailing underscores (default__).
		/// </summary>
		private static T ReadEnum<T>(XmlPartManagerBase pm, string localName, T defaultValue) where T : struct
		{
			string value = ReadAttribute(pm, localName);
			T result;
			if (value == null)
				return defaultValue;

			// Tries the text as a member name first, then with "__" appended, so
			// orientation="default" finds default__. Matching is case-sensitive, and text that
			// matches neither form returns the default instead of throwing.
			if (Enum.TryParse(value, out result) || Enum.TryParse(value + "__", out result))
				return result;

			return defaultValue;
		}

		private static List<string> ReadList(XmlPartManagerBase pm, string localName)
		{
			string value = ReadAttribute(pm, localName);
			// Splits on spaces and drops empty entries, so "A1  B2" with two spaces gives two
			// items. An attribute that is present but blank gives an empty list, not null.
			return value == null ? null : new List<string>(value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
		}

		private static ST_UnsignedShortHex? ReadPasswordAttribute(XmlPartManagerBase pm)
		{
			string value = ReadAttribute(pm, "password");
			// Parses the four-digit hex form WritePasswordAttribute writes. HexNumber accepts no
			// 0x prefix, and a value above FFFF makes ushort.Parse throw OverflowException.
			return value == null ? (ST_UnsignedShortHex?)null : (ST_UnsignedShortHex)ushort.Parse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
		}

		private static void ReadHashAttributes(XmlPartManagerBase pm, out string algorithmName, out string hashValue, out string saltValue, out uint? spinCount)
		{
			algorithmName = ReadAttribute(pm, "algorithmName");
			hashValue = ReadAttribute(pm, "hashValue");
			saltValue = ReadAttribute(pm, "saltValue");
			// spinCount stays null when absent, so callers can tell a missing count from an
			// explicit zero.
			spinCount = ReadNullableUInt(pm, "spinCount");
		}

		private static void ReadPageBreakElement(XmlPartManagerBase pm, out uint count, out uint manualBreakCount)
		{
			// Both counts default to 0, the value WritePageBreakElement leaves out.
			count = ReadUInt(pm, "count", 0);
			manualBreakCount = ReadUInt(pm, "manualBreakCount", 0);
		}

		// The attributes of a CT_Color element (tabColor, and the colours of the styles part).
		private static void ReadColorAttributes(XmlPartManagerBase pm, out bool? auto, out uint? indexed, out string rgb, out uint? theme, out double tint)
		{
			string autoValue = ReadAttribute(pm, "auto");
			// auto stays null when absent, so an unset auto differs from an explicit false. tint
			// defaults to 0, the value StartColorElement omits.
			auto = autoValue == null ? (bool?)null : XmlConvert.ToBoolean(autoValue);
			indexed = ReadNullableUInt(pm, "indexed");
			rgb = ReadAttribute(pm, "rgb");
			theme = ReadNullableUInt(pm, "theme");
			tint = ReadDouble(pm, "tint", 0);
		}

		private static void ReadProtectedRangeAttributes(XmlPartManagerBase pm, out string securityDescriptor, out string sqref, out string name)
		{
			securityDescriptor = ReadAttribute(pm, "securityDescriptor");
			sqref = ReadAttribute(pm, "sqref");
			name = ReadAttribute(pm, "name");
		}

		#endregion // Attribute and value helpers

		#region Read

		public static void ReadBrkElement(XmlPartManagerBase pm, out uint id, out uint min, out uint max, out bool man, out bool pt)
		{
			// Each attribute takes the default that WriteBrkElement assumes: 0 for the numbers and
			// false for man and pt.
			id = ReadUInt(pm, "id", 0);
			min = ReadUInt(pm, "min", 0);
			max = ReadUInt(pm, "max", 0);
			man = ReadBoolean(pm, "man", false);
			pt = ReadBoolean(pm, "pt", false);
		}

		public static void ReadCElement(XmlPartManagerBase pm, out string r, out uint s, out ST_CellType t, out uint cm, out uint vm, out bool ph)
		{
			// r stays null when the cell has no reference. t defaults to n, the type WriteCElement
			// omits.
			r = ReadAttribute(pm, "r");
			s = ReadUInt(pm, "s", 0);
			t = ReadEnum(pm, "t", ST_CellType.n);
			cm = ReadUInt(pm, "cm", 0);
			vm = ReadUInt(pm, "vm", 0);
			ph = ReadBoolean(pm, "ph", false);
		}

		public static void ReadColBreaksElement(XmlPartManagerBase pm, out uint count, out uint manualBreakCount)
		{
			ReadPageBreakElement(pm, out count, out manualBreakCount);
		}

		public static void ReadColElement(XmlPartManagerBase pm, out uint min, out uint max, out double? width, out uint style, out bool hidden, out bool bestFit, out bool customWidth, out bool phonetic, out byte outlineLevel, out bool collapsed)
		{
			// width is nullable, so an absent width stays distinguishable, while min and max fall
			// back to 0. outlineLevel is read as a uint and cast to byte.
			min = ReadUInt(pm, "min", 0);
			max = ReadUInt(pm, "max", 0);
			width = ReadNullableDouble(pm, "width");
			style = ReadUInt(pm, "style", 0);
			hidden = ReadBoolean(pm, "hidden", false);
			bestFit = ReadBoolean(pm, "bestFit", false);
			customWidth = ReadBoolean(pm, "customWidth", false);
			phonetic = ReadBoolean(pm, "phonetic", false);
			outlineLevel = (byte)ReadUInt(pm, "outlineLevel", 0);
			collapsed = ReadBoolean(pm, "collapsed", false);
		}

		public static void ReadCustomSheetViewElement(XmlPartManagerBase pm, out ST_Guid guid, out uint scale, out uint colorId,
			out bool showPageBreaks, out bool showFormulas, out bool showGridLines, out bool showRowCol, out bool outlineSymbols, out bool zeroValues,
			out bool fitToPage, out bool printArea, out bool filter, out bool showAutoFilter, out bool hiddenRows, out bool hiddenColumns,
			out ST_SheetState state, out bool filterUnique, out ST_SheetViewType view, out bool showRuler, out string topLeftCell)
		{
			// These defaults mirror WriteCustomSheetViewElement (scale 100, colorId 64, and true
			// for the show flags and zeroValues), so an attribute omitted on write reads back to
			// the same value.
			guid = ReadGuid(pm, "guid");
			scale = ReadUInt(pm, "scale", 100);
			colorId = ReadUInt(pm, "colorId", 64);
			showPageBreaks = ReadBoolean(pm, "showPageBreaks", false);
			showFormulas = ReadBoolean(pm, "showFormulas", false);
			showGridLines = ReadBoolean(pm, "showGridLines", true);
			showRowCol = ReadBoolean(pm, "showRowCol", true);
			outlineSymbols = ReadBoolean(pm, "outlineSymbols", true);
			zeroValues = ReadBoolean(pm, "zeroValues", true);
			fitToPage = ReadBoolean(pm, "fitToPage", false);
			printArea = ReadBoolean(pm, "printArea", false);
			filter = ReadBoolean(pm, "filter", false);
			showAutoFilter = ReadBoolean(pm, "showAutoFilter", false);
			hiddenRows = ReadBoolean(pm, "hiddenRows", false);
			hiddenColumns = ReadBoolean(pm, "hiddenColumns", false);
			state = ReadEnum(pm, "state", ST_SheetState.visible);
			filterUnique = ReadBoolean(pm, "filterUnique", false);
			view = ReadEnum(pm, "view", ST_SheetViewType.normal);
			showRuler = ReadBoolean(pm, "showRuler", true);
			topLeftCell = ReadAttribute(pm, "topLeftCell");
		}

		public static void ReadDimensionElement(XmlPartManagerBase pm, out string @ref)
		{
			@ref = ReadAttribute(pm, "ref");
		}

		public static void ReadDrawingElement(XmlPartManagerBase pm, out string id)
		{
			id = ReadRelationshipId(pm);
		}

		public static void ReadExtElement(XmlPartManagerBase pm, out string uri)
		{
			uri = ReadAttribute(pm, "uri");
		}

		public static void ReadFElement(XmlPartManagerBase pm, ref ST_CellFormulaType t, out bool aca, out string @ref, out bool dt2D, out bool dtr, out bool del1, out bool del2, out string r1, out string r2, out bool ca, out uint? si, out bool bx, out string value)
		{
			// t is passed by ref and its incoming value serves as the default, so an absent or
			// unrecognized t leaves it as it was.
			t = ReadEnum(pm, "t", t);
			aca = ReadBoolean(pm, "aca", false);
			@ref = ReadAttribute(pm, "ref");
			dt2D = ReadBoolean(pm, "dt2D", false);
			dtr = ReadBoolean(pm, "dtr", false);
			del1 = ReadBoolean(pm, "del1", false);
			del2 = ReadBoolean(pm, "del2", false);
			r1 = ReadAttribute(pm, "r1");
			r2 = ReadAttribute(pm, "r2");
			ca = ReadBoolean(pm, "ca", false);
			// si stays null when absent, so a present value of 0 stays distinguishable from no si
			// at all.
			si = ReadNullableUInt(pm, "si");
			bx = ReadBoolean(pm, "bx", false);
			// The formula text is the element's own value, passed through ST_Xstring.Decode, the
			// counterpart of the Encode in WriteValue.
			value = ST_Xstring.Decode(pm.XmlReadManager.CurrentElementValue);
		}

		public static void ReadHeaderFooterElement(XmlPartManagerBase pm, out bool differentOddEven, out bool differentFirst, out bool scaleWithDoc, out bool alignWithMargins)
		{
			differentOddEven = ReadBoolean(pm, "differentOddEven", false);
			differentFirst = ReadBoolean(pm, "differentFirst", false);
			// scaleWithDoc and alignWithMargins default to true and the two different* flags to
			// false, as in WriteHeaderFooterElement.
			scaleWithDoc = ReadBoolean(pm, "scaleWithDoc", true);
			alignWithMargins = ReadBoolean(pm, "alignWithMargins", true);
		}

		public static void ReadHyperlinkElement(XmlPartManagerBase pm, out string @ref, out string id, out string location, out string tooltip, out string display)
		{
			@ref = ReadAttribute(pm, "ref");
			// id comes from r:id in the relationships namespace, while ref, location, tooltip and
			// display have no namespace. Each stays null when absent.
			id = ReadRelationshipId(pm);
			location = ReadAttribute(pm, "location");
			tooltip = ReadAttribute(pm, "tooltip");
			display = ReadAttribute(pm, "display");
		}

		public static void ReadLegacyDrawingElement(XmlPartManagerBase pm, out string id)
		{
			id = ReadRelationshipId(pm);
		}

		public static void ReadLegacyDrawingHFElement(XmlPartManagerBase pm, out string id)
		{
			id = ReadRelationshipId(pm);
		}

		public static void ReadMergeCellElement(XmlPartManagerBase pm, out string @ref)
		{
			@ref = ReadAttribute(pm, "ref");
		}

		public static void ReadMergeCellsElement(XmlPartManagerBase pm, out uint? count)
		{
			// count stays null when the attribute is absent.
			count = ReadNullableUInt(pm, "count");
		}

		public static void ReadOddFooterElement(XmlPartManagerBase pm, out string value)
		{
			value = ST_Xstring.Decode(pm.XmlReadManager.CurrentElementValue);
		}

		public static void ReadOddHeaderElement(XmlPartManagerBase pm, out string value)
		{
			value = ST_Xstring.Decode(pm.XmlReadManager.CurrentElementValue);
		}

		public static void ReadOutlinePrElement(XmlPartManagerBase pm, out bool applyStyles, out bool summaryBelow, out bool summaryRight, out bool showOutlineSymbols)
		{
			applyStyles = ReadBoolean(pm, "applyStyles", false);
			// summaryBelow, summaryRight and showOutlineSymbols default to true; only applyStyles
			// defaults to false.
			summaryBelow = ReadBoolean(pm, "summaryBelow", true);
			summaryRight = ReadBoolean(pm, "summaryRight", true);
			showOutlineSymbols = ReadBoolean(pm, "showOutlineSymbols", true);
		}

		public static void ReadPageMarginsElement(XmlPartManagerBase pm, out double left, out double right, out double top, out double bottom, out double header, out double footer)
		{
			// Every margin defaults to 0 when absent. WritePageMarginsElement writes all six on
			// every call.
			left = ReadDouble(pm, "left", 0);
			right = ReadDouble(pm, "right", 0);
			top = ReadDouble(pm, "top", 0);
			bottom = ReadDouble(pm, "bottom", 0);
			header = ReadDouble(pm, "header", 0);
			footer = ReadDouble(pm, "footer", 0);
		}

		public static void ReadPageSetupElement(XmlPartManagerBase pm, out uint paperSize, out string paperHeight, out string paperWidth, out uint scale, out uint firstPageNumber, out uint fitToWidth, out uint fitToHeight,
			out ST_PageOrder pageOrder, out ST_Orientation orientation, out bool usePrinterDefaults, out bool blackAndWhite, out bool draft, out ST_CellComments cellComments, out bool useFirstPageNumber,
			out ST_PrintError errors, out uint horizontalDpi, out uint verticalDpi, out uint copies, out string id)
		{
			// These defaults follow WritePageSetupElement: 1 for paperSize, firstPageNumber,
			// fitToWidth, fitToHeight and copies, 100 for scale and 600 for both DPIs. paperHeight
			// and paperWidth stay as unparsed strings.
			paperSize = ReadUInt(pm, "paperSize", 1);
			paperHeight = ReadAttribute(pm, "paperHeight");
			paperWidth = ReadAttribute(pm, "paperWidth");
			scale = ReadUInt(pm, "scale", 100);
			firstPageNumber = ReadUInt(pm, "firstPageNumber", 1);
			fitToWidth = ReadUInt(pm, "fitToWidth", 1);
			fitToHeight = ReadUInt(pm, "fitToHeight", 1);
			pageOrder = ReadEnum(pm, "pageOrder", ST_PageOrder.downThenOver);
			// orientation defaults to default__, the member ReadEnum reaches by appending "__" to
			// the text "default".
			orientation = ReadEnum(pm, "orientation", ST_Orientation.default__);
			usePrinterDefaults = ReadBoolean(pm, "usePrinterDefaults", true);
			blackAndWhite = ReadBoolean(pm, "blackAndWhite", false);
			draft = ReadBoolean(pm, "draft", false);
			cellComments = ReadEnum(pm, "cellComments", ST_CellComments.none);
			useFirstPageNumber = ReadBoolean(pm, "useFirstPageNumber", false);
			errors = ReadEnum(pm, "errors", ST_PrintError.displayed);
			horizontalDpi = ReadUInt(pm, "horizontalDpi", 600);
			verticalDpi = ReadUInt(pm, "verticalDpi", 600);
			copies = ReadUInt(pm, "copies", 1);
			// id stays null when the element has no r:id.
			id = ReadRelationshipId(pm);
		}

		public static void ReadPageSetUpPrElement(XmlPartManagerBase pm, out bool autoPageBreaks, out bool fitToPage)
		{
			// autoPageBreaks defaults to true and fitToPage to false.
			autoPageBreaks = ReadBoolean(pm, "autoPageBreaks", true);
			fitToPage = ReadBoolean(pm, "fitToPage", false);
		}

		public static void ReadPaneElement(XmlPartManagerBase pm, out double xSplit, out double ySplit, out string topLeftCell, out ST_Pane activePane, out ST_PaneState state)
		{
			// The split positions default to 0, the value WritePaneElement omits. activePane
			// defaults to topLeft and state to split.
			xSplit = ReadDouble(pm, "xSplit", 0);
			ySplit = ReadDouble(pm, "ySplit", 0);
			topLeftCell = ReadAttribute(pm, "topLeftCell");
			activePane = ReadEnum(pm, "activePane", ST_Pane.topLeft);
			state = ReadEnum(pm, "state", ST_PaneState.split);
		}

		public static void ReadPictureElement(XmlPartManagerBase pm, out string id)
		{
			id = ReadRelationshipId(pm);
		}

		public static void ReadPrintOptionsElement(XmlPartManagerBase pm, out bool horizontalCentered, out bool verticalCentered, out bool headings, out bool gridLines, out bool gridLinesSet)
		{
			// gridLinesSet is the only flag that defaults to true; the other four default to
			// false.
			horizontalCentered = ReadBoolean(pm, "horizontalCentered", false);
			verticalCentered = ReadBoolean(pm, "verticalCentered", false);
			headings = ReadBoolean(pm, "headings", false);
			gridLines = ReadBoolean(pm, "gridLines", false);
			gridLinesSet = ReadBoolean(pm, "gridLinesSet", true);
		}

		/// <summary>
		/// Used when ShouldReadStrictSheetProtectionElement is true: it reads the hash attributes
		/// and no password.
		/// </summary>
		public static void ReadProtectedRangeElement(XmlPartManagerBase pm, out string securityDescriptor, out string sqref, out string name, out string algorithmName, out string hashValue, out string saltValue, out uint? spinCount)
		{
			ReadProtectedRangeAttributes(pm, out securityDescriptor, out sqref, out name);
			ReadHashAttributes(pm, out algorithmName, out hashValue, out saltValue, out spinCount);
		}

		/// <summary>
		/// The legacy form: it reads the password attribute and leaves the hash attributes unread.
		/// </summary>
		public static void ReadProtectedRangeElement(XmlPartManagerBase pm, out string securityDescriptor, out string sqref, out string name, out ST_UnsignedShortHex? password)
		{
			ReadProtectedRangeAttributes(pm, out securityDescriptor, out sqref, out name);
			password = ReadPasswordAttribute(pm);
		}

		public static void ReadRowBreaksElement(XmlPartManagerBase pm, out uint count, out uint manualBreakCount)
		{
			ReadPageBreakElement(pm, out count, out manualBreakCount);
		}

		public static void ReadRowElement(XmlPartManagerBase pm, out uint? r, out List<string> spans, out uint s, out bool customFormat, out double? ht, out bool hidden, out bool customHeight,
			out byte outlineLevel, out bool collapsed, out bool thickTop, out bool thickBot, out bool ph, bool readSpans)
		{
			// r stays null when absent, so the caller can tell a missing r from a given one.
			r = ReadNullableUInt(pm, "r");
			// When readSpans is false, spans is null even if the element has a spans attribute.
			spans = readSpans ? ReadList(pm, "spans") : null;
			s = ReadUInt(pm, "s", 0);
			customFormat = ReadBoolean(pm, "customFormat", false);
			// ht is nullable, so an absent height stays distinct from an explicit 0.
			ht = ReadNullableDouble(pm, "ht");
			hidden = ReadBoolean(pm, "hidden", false);
			customHeight = ReadBoolean(pm, "customHeight", false);
			// outlineLevel is read as a uint and cast to byte.
			outlineLevel = (byte)ReadUInt(pm, "outlineLevel", 0);
			collapsed = ReadBoolean(pm, "collapsed", false);
			thickTop = ReadBoolean(pm, "thickTop", false);
			thickBot = ReadBoolean(pm, "thickBot", false);
			ph = ReadBoolean(pm, "ph", false);
		}

		public static void ReadSelectionElement(XmlPartManagerBase pm, out ST_Pane pane, out string activeCell, out uint activeCellId, out List<string> sqref)
		{
			// pane defaults to topLeft and activeCellId to 0. sqref is split into its
			// space-separated references, or is null when absent.
			pane = ReadEnum(pm, "pane", ST_Pane.topLeft);
			activeCell = ReadAttribute(pm, "activeCell");
			activeCellId = ReadUInt(pm, "activeCellId", 0);
			sqref = ReadList(pm, "sqref");
		}

		public static void ReadSheetCalcPrElement(XmlPartManagerBase pm, out bool fullCalcOnLoad)
		{
			fullCalcOnLoad = ReadBoolean(pm, "fullCalcOnLoad", false);
		}

		public static void ReadSheetFormatPrElement(XmlPartManagerBase pm, out double defaultRowHeight, out uint baseColWidth, out double? defaultColWidth, out bool customHeight, out bool zeroHeight,
			out bool thickTop, out bool thickBottom, out byte outlineLevelRow, out byte outlineLevelCol)
		{
			// defaultRowHeight defaults to 0 and baseColWidth to 8, matching
			// WriteSheetFormatPrElement, which writes the row height on every call.
			defaultRowHeight = ReadDouble(pm, "defaultRowHeight", 0);
			baseColWidth = ReadUInt(pm, "baseColWidth", 8);
			defaultColWidth = ReadNullableDouble(pm, "defaultColWidth");
			customHeight = ReadBoolean(pm, "customHeight", false);
			zeroHeight = ReadBoolean(pm, "zeroHeight", false);
			thickTop = ReadBoolean(pm, "thickTop", false);
			thickBottom = ReadBoolean(pm, "thickBottom", false);
			outlineLevelRow = (byte)ReadUInt(pm, "outlineLevelRow", 0);
			outlineLevelCol = (byte)ReadUInt(pm, "outlineLevelCol", 0);
		}

		public static void ReadSheetPrElement(XmlPartManagerBase pm, out bool syncHorizontal, out bool syncVertical, out string syncRef, out bool transitionEvaluation, out bool transitionEntry, out bool published,
			out string codeName, out bool filterMode, out bool enableFormatConditionsCalculation)
		{
			// published and enableFormatConditionsCalculation default to true and every other flag
			// to false. syncRef and codeName stay null when absent.
			syncHorizontal = ReadBoolean(pm, "syncHorizontal", false);
			syncVertical = ReadBoolean(pm, "syncVertical", false);
			syncRef = ReadAttribute(pm, "syncRef");
			transitionEvaluation = ReadBoolean(pm, "transitionEvaluation", false);
			transitionEntry = ReadBoolean(pm, "transitionEntry", false);
			published = ReadBoolean(pm, "published", true);
			codeName = ReadAttribute(pm, "codeName");
			filterMode = ReadBoolean(pm, "filterMode", false);
			enableFormatConditionsCalculation = ReadBoolean(pm, "enableFormatConditionsCalculation", true);
		}

		/// <summary>
		/// True when the current sheetProtection or protectedRange element has no legacy password, so its hash attributes are read.
		/// </summary>
		public static bool ShouldReadStrictSheetProtectionElement(XmlPartManagerBase pm)
		{
			// A password attribute marks the legacy form, which the caller reads with the password
			// overload; otherwise it uses the hash overload. For example, an element with only
			// algorithmName and hashValue returns true.
			return ReadAttribute(pm, "password") == null;
		}

		public static void ReadSheetProtectionElement(XmlPartManagerBase pm, out string algorithmName, out string hashValue, out string saltValue, out uint? spinCount, out bool sheet,
			out bool objects, out bool scenarios, out bool formatCells, out bool formatColumns, out bool formatRows, out bool insertColumns, out bool insertRows, out bool insertHyperlinks,
			out bool deleteColumns, out bool deleteRows, out bool selectLockedCells, out bool sort, out bool autoFilter, out bool pivotTables, out bool selectUnlockedCells)
		{
			// Reads the hash attributes, then reuses the password overload for the sixteen flags
			// and discards the password it returns, which is null whenever
			// ShouldReadStrictSheetProtectionElement was true.
			ReadHashAttributes(pm, out algorithmName, out hashValue, out saltValue, out spinCount);
			ST_UnsignedShortHex? password;
			ReadSheetProtectionElement(pm, out password, out sheet, out objects, out scenarios, out formatCells, out formatColumns, out formatRows, out insertColumns, out insertRows,
				out insertHyperlinks, out deleteColumns, out deleteRows, out selectLockedCells, out sort, out autoFilter, out pivotTables, out selectUnlockedCells);
		}

		public static void ReadSheetProtectionElement(XmlPartManagerBase pm, out ST_UnsignedShortHex? password, out bool sheet,
			out bool objects, out bool scenarios, out bool formatCells, out bool formatColumns, out bool formatRows, out bool insertColumns, out bool insertRows, out bool insertHyperlinks,
			out bool deleteColumns, out bool deleteRows, out bool selectLockedCells, out bool sort, out bool autoFilter, out bool pivotTables, out bool selectUnlockedCells)
		{
			// The password is four hex digits and stays null when absent.
			password = ReadPasswordAttribute(pm);
			sheet = ReadBoolean(pm, "sheet", false);
			objects = ReadBoolean(pm, "objects", false);
			scenarios = ReadBoolean(pm, "scenarios", false);
			formatCells = ReadBoolean(pm, "formatCells", true);
			formatColumns = ReadBoolean(pm, "formatColumns", true);
			formatRows = ReadBoolean(pm, "formatRows", true);
			insertColumns = ReadBoolean(pm, "insertColumns", true);
			insertRows = ReadBoolean(pm, "insertRows", true);
			insertHyperlinks = ReadBoolean(pm, "insertHyperlinks", true);
			deleteColumns = ReadBoolean(pm, "deleteColumns", true);
			deleteRows = ReadBoolean(pm, "deleteRows", true);
			selectLockedCells = ReadBoolean(pm, "selectLockedCells", false);
			sort = ReadBoolean(pm, "sort", true);
			autoFilter = ReadBoolean(pm, "autoFilter", true);
			pivotTables = ReadBoolean(pm, "pivotTables", true);
			selectUnlockedCells = ReadBoolean(pm, "selectUnlockedCells", false);
		}

		public static void ReadSheetViewElement(XmlPartManagerBase pm, out uint workbookViewId, out bool windowProtection, out bool showFormulas, out bool showGridLines, out bool showRowColHeaders,
			out bool showZeros, out bool rightToLeft, out bool tabSelected, out bool showRuler, out bool showOutlineSymbols, out bool defaultGridColor, out bool showWhiteSpace,
			out ST_SheetViewType view, out string topLeftCell, out uint colorId, out uint zoomScale, out uint zoomScaleNormal, out uint zoomScalePageBreakView, out uint zoomScalePageLayoutView)
		{
			// workbookViewId defaults to 0 here, although WriteSheetViewElement writes it on every
			// call.
			workbookViewId = ReadUInt(pm, "workbookViewId", 0);
			windowProtection = ReadBoolean(pm, "windowProtection", false);
			showFormulas = ReadBoolean(pm, "showFormulas", false);
			showGridLines = ReadBoolean(pm, "showGridLines", true);
			showRowColHeaders = ReadBoolean(pm, "showRowColHeaders", true);
			showZeros = ReadBoolean(pm, "showZeros", true);
			rightToLeft = ReadBoolean(pm, "rightToLeft", false);
			tabSelected = ReadBoolean(pm, "tabSelected", false);
			showRuler = ReadBoolean(pm, "showRuler", true);
			showOutlineSymbols = ReadBoolean(pm, "showOutlineSymbols", true);
			defaultGridColor = ReadBoolean(pm, "defaultGridColor", true);
			showWhiteSpace = ReadBoolean(pm, "showWhiteSpace", true);
			view = ReadEnum(pm, "view", ST_SheetViewType.normal);
			topLeftCell = ReadAttribute(pm, "topLeftCell");
			colorId = ReadUInt(pm, "colorId", 64);
			zoomScale = ReadUInt(pm, "zoomScale", 100);
			zoomScaleNormal = ReadUInt(pm, "zoomScaleNormal", 0);
			// zoomScalePageBreakView takes the value of the zoomScaleSheetLayoutView attribute.
			// WriteSheetViewElement writes it back under the same attribute name, so the pair
			// round-trips.
			zoomScalePageBreakView = ReadUInt(pm, "zoomScaleSheetLayoutView", 0);
			zoomScalePageLayoutView = ReadUInt(pm, "zoomScalePageLayoutView", 0);
		}

		public static void ReadTabColorElement(XmlPartManagerBase pm, out bool? auto, out uint? indexed, out string rgb, out uint? theme, out double tint)
		{
			// tabColor has the CT_Color attributes, so it is read through the same helper as the
			// style colours.
			ReadColorAttributes(pm, out auto, out indexed, out rgb, out theme, out tint);
		}

		public static void ReadTablePartElement(XmlPartManagerBase pm, out string id)
		{
			id = ReadRelationshipId(pm);
		}

		public static void ReadTablePartsElement(XmlPartManagerBase pm, out uint? count)
		{
			// count stays null when the attribute is absent.
			count = ReadNullableUInt(pm, "count");
		}

		#endregion // Read

		#region Write

		public static void WriteBrkElement(XmlPartManagerBase pm, uint id, uint min, uint max, bool man, bool pt)
		{
			// Only values that differ from their defaults appear, so a break with id 5 and man
			// true writes id="5" man="1" and nothing else.
			StartElement(pm, "brk");
			WriteAttribute(pm, "id", id, 0);
			WriteAttribute(pm, "min", min, 0);
			WriteAttribute(pm, "max", max, 0);
			WriteAttribute(pm, "man", man, false);
			WriteAttribute(pm, "pt", pt, false);
		}

		public static void WriteCElement(XmlPartManagerBase pm, string r, uint s, ST_CellType t, uint cm, uint vm, bool ph)
		{
			StartElement(pm, "c");
			// r is passed through as given. s, cm and vm are omitted at 0, t at n and ph at false.
			pm.XmlWriteManager.WriteAttribute("r", r);
			WriteAttribute(pm, "s", s, 0);
			WriteEnumAttribute(pm, "t", t, ST_CellType.n);
			WriteAttribute(pm, "cm", cm, 0);
			WriteAttribute(pm, "vm", vm, 0);
			WriteAttribute(pm, "ph", ph, false);
		}

		public static void WriteColBreaksElement(XmlPartManagerBase pm, uint count, uint manualBreakCount)
		{
			WritePageBreakElement(pm, "colBreaks", count, manualBreakCount);
		}

		public static void WriteColElement(XmlPartManagerBase pm, uint min, uint max, double width, uint style, bool hidden, bool bestFit, bool customWidth, bool phonetic, int outlineLevel, bool collapsed)
		{
			StartElement(pm, "col");
			// min, max and width go through the nullable overloads with no default check, so they
			// are written on every call; the other attributes are left out at their defaults.
			WriteAttribute(pm, "min", min);
			WriteAttribute(pm, "max", max);
			WriteAttribute(pm, "width", width);
			WriteAttribute(pm, "style", style, 0);
			WriteAttribute(pm, "hidden", hidden, false);
			WriteAttribute(pm, "bestFit", bestFit, false);
			WriteAttribute(pm, "customWidth", customWidth, false);
			WriteAttribute(pm, "phonetic", phonetic, false);
			// outlineLevel arrives as an int and goes through the uint overload, so 0 is omitted
			// and 2 writes outlineLevel="2".
			WriteAttribute(pm, "outlineLevel", (uint)outlineLevel, 0);
			WriteAttribute(pm, "collapsed", collapsed, false);
		}

		public static void WriteColsElement(XmlPartManagerBase pm)
		{
			StartElement(pm, "cols");
		}

		public static void WriteCustomSheetViewElement(XmlPartManagerBase pm, ST_Guid guid, uint scale, uint colorId,
			bool showPageBreaks, bool showFormulas, bool showGridLines, bool showRowCol, bool outlineSymbols, bool zeroValues,
			bool fitToPage, bool printArea, bool filter, bool showAutoFilter, bool hiddenRows, bool hiddenColumns,
			ST_SheetState state, bool filterUnique, ST_SheetViewType view, bool showRuler, string topLeftCell)
		{
			StartElement(pm, "customSheetView");
			// guid is written on every call, with no default check.
			WriteAttribute(pm, "guid", guid);
			WriteAttribute(pm, "scale", scale, 100);
			WriteAttribute(pm, "colorId", colorId, 64);
			WriteAttribute(pm, "showPageBreaks", showPageBreaks, false);
			WriteAttribute(pm, "showFormulas", showFormulas, false);
			WriteAttribute(pm, "showGridLines", showGridLines, true);
			WriteAttribute(pm, "showRowCol", showRowCol, true);
			WriteAttribute(pm, "outlineSymbols", outlineSymbols, true);
			WriteAttribute(pm, "zeroValues", zeroValues, true);
			WriteAttribute(pm, "fitToPage", fitToPage, false);
			WriteAttribute(pm, "printArea", printArea, false);
			WriteAttribute(pm, "filter", filter, false);
			WriteAttribute(pm, "showAutoFilter", showAutoFilter, false);
			WriteAttribute(pm, "hiddenRows", hiddenRows, false);
			WriteAttribute(pm, "hiddenColumns", hiddenColumns, false);
			WriteEnumAttribute(pm, "state", state, ST_SheetState.visible);
			WriteAttribute(pm, "filterUnique", filterUnique, false);
			WriteEnumAttribute(pm, "view", view, ST_SheetViewType.normal);
			WriteAttribute(pm, "showRuler", showRuler, true);
			// topLeftCell is passed through as given, with no default check.
			pm.XmlWriteManager.WriteAttribute("topLeftCell", topLeftCell);
		}

		public static void WriteCustomSheetViewsElement(XmlPartManagerBase pm)
		{
			StartElement(pm, "customSheetViews");
		}

		public static void WriteDimensionElement(XmlPartManagerBase pm, string @ref)
		{
			StartElement(pm, "dimension");
			pm.XmlWriteManager.WriteAttribute("ref", @ref);
		}

		public static void WriteDrawingElement(XmlPartManagerBase pm, string id)
		{
			WriteRelationshipElement(pm, "drawing", id);
		}

		public static void WriteExtElement(XmlPartManagerBase pm, string uri)
		{
			StartElement(pm, "ext");
			pm.XmlWriteManager.WriteAttribute("uri", uri);
		}

		public static void WriteExtLstElement(XmlPartManagerBase pm)
		{
			StartElement(pm, "extLst");
		}

		public static void WriteFElement(XmlPartManagerBase pm, string value, ST_CellFormulaType t, bool aca, string @ref, bool dt2D, bool dtr, bool del1, bool del2, string r1, string r2, bool ca, uint? si, bool bx)
		{
			StartElement(pm, "f");
			// t is omitted when it is normal.
			WriteEnumAttribute(pm, "t", t, ST_CellFormulaType.normal);
			WriteAttribute(pm, "aca", aca, false);
			pm.XmlWriteManager.WriteAttribute("ref", @ref);
			WriteAttribute(pm, "dt2D", dt2D, false);
			WriteAttribute(pm, "dtr", dtr, false);
			WriteAttribute(pm, "del1", del1, false);
			WriteAttribute(pm, "del2", del2, false);
			pm.XmlWriteManager.WriteAttribute("r1", r1);
			pm.XmlWriteManager.WriteAttribute("r2", r2);
			WriteAttribute(pm, "ca", ca, false);
			WriteAttribute(pm, "si", si);
			WriteAttribute(pm, "bx", bx, false);
			// The formula text goes after every attribute, because attributes must be written
			// before element content. Null text leaves the element empty.
			WriteValue(pm, value);
		}

		public static void WriteHeaderFooterElement(XmlPartManagerBase pm, bool differentOddEven, bool differentFirst, bool scaleWithDoc, bool alignWithMargins)
		{
			StartElement(pm, "headerFooter");
			WriteAttribute(pm, "differentOddEven", differentOddEven, false);
			WriteAttribute(pm, "differentFirst", differentFirst, false);
			WriteAttribute(pm, "scaleWithDoc", scaleWithDoc, true);
			WriteAttribute(pm, "alignWithMargins", alignWithMargins, true);
		}

		public static void WriteHyperlinkElement(XmlPartManagerBase pm, string @ref, string id, string location, string tooltip, string display)
		{
			StartElement(pm, "hyperlink");
			pm.XmlWriteManager.WriteAttribute("ref", @ref);
			// id goes into the relationships namespace, where ReadHyperlinkElement looks for it;
			// the other four attributes have no namespace.
			pm.XmlWriteManager.WriteAttribute(OfficeDocumentRelationships.Instance, "id", id);
			pm.XmlWriteManager.WriteAttribute("location", location);
			pm.XmlWriteManager.WriteAttribute("tooltip", tooltip);
			pm.XmlWriteManager.WriteAttribute("display", display);
		}

		public static void WriteHyperlinksElement(XmlPartManagerBase pm)
		{
			StartElement(pm, "hyperlinks");
		}

		public static void WriteLegacyDrawingElement(XmlPartManagerBase pm, string id)
		{
			WriteRelationshipElement(pm, "legacyDrawing", id);
		}

		public static void WriteLegacyDrawingHFElement(XmlPartManagerBase pm, string id)
		{
			WriteRelationshipElement(pm, "legacyDrawingHF", id);
		}

		public static void WriteMergeCellElement(XmlPartManagerBase pm, string @ref)
		{
			StartElement(pm, "mergeCell");
			pm.XmlWriteManager.WriteAttribute("ref", @ref);
		}

		public static void WriteMergeCellsElement(XmlPartManagerBase pm, uint count)
		{
			StartElement(pm, "mergeCells");
			// count goes through the nullable overload, so it is written on every call, even when
			// 0.
			WriteAttribute(pm, "count", count);
		}

		public static void WriteOddFooterElement(XmlPartManagerBase pm, string value)
		{
			StartElement(pm, "oddFooter");
			WriteValue(pm, value);
		}

		public static void WriteOddHeaderElement(XmlPartManagerBase pm, string value)
		{
			StartElement(pm, "oddHeader");
			WriteValue(pm, value);
		}

		public static void WriteOutlinePrElement(XmlPartManagerBase pm, bool applyStyles, bool summaryBelow, bool summaryRight, bool showOutlineSymbols)
		{
			StartElement(pm, "outlinePr");
			WriteAttribute(pm, "applyStyles", applyStyles, false);
			WriteAttribute(pm, "summaryBelow", summaryBelow, true);
			WriteAttribute(pm, "summaryRight", summaryRight, true);
			WriteAttribute(pm, "showOutlineSymbols", showOutlineSymbols, true);
		}

		public static void WritePageMarginsElement(XmlPartManagerBase pm, double left, double right, double top, double bottom, double header, double footer)
		{
			StartElement(pm, "pageMargins");
			// All six margins are written on every call, with no default check.
			WriteAttribute(pm, "left", left);
			WriteAttribute(pm, "right", right);
			WriteAttribute(pm, "top", top);
			WriteAttribute(pm, "bottom", bottom);
			WriteAttribute(pm, "header", header);
			WriteAttribute(pm, "footer", footer);
		}

		public static void WritePageSetupElement(XmlPartManagerBase pm, uint paperSize, string paperHeight, string paperWidth, uint scale, uint firstPageNumber, uint fitToWidth, uint fitToHeight,
			ST_PageOrder pageOrder, ST_Orientation orientation, bool usePrinterDefaults, bool blackAndWhite, bool draft, ST_CellComments cellComments, bool useFirstPageNumber,
			ST_PrintError errors, uint horizontalDpi, uint verticalDpi, uint copies, string id)
		{
			StartElement(pm, "pageSetup");
			// paperSize, firstPageNumber, fitToWidth, fitToHeight and copies are omitted at 1,
			// scale at 100 and the DPIs at 600, the defaults ReadPageSetupElement restores.
			WriteAttribute(pm, "paperSize", paperSize, 1);
			pm.XmlWriteManager.WriteAttribute("paperHeight", paperHeight);
			pm.XmlWriteManager.WriteAttribute("paperWidth", paperWidth);
			WriteAttribute(pm, "scale", scale, 100);
			WriteAttribute(pm, "firstPageNumber", firstPageNumber, 1);
			WriteAttribute(pm, "fitToWidth", fitToWidth, 1);
			WriteAttribute(pm, "fitToHeight", fitToHeight, 1);
			WriteEnumAttribute(pm, "pageOrder", pageOrder, ST_PageOrder.downThenOver);
			// default__ is the default here, and any other orientation is written without its
			// trailing underscores.
			WriteEnumAttribute(pm, "orientation", orientation, ST_Orientation.default__);
			WriteAttribute(pm, "usePrinterDefaults", usePrinterDefaults, true);
			WriteAttribute(pm, "blackAndWhite", blackAndWhite, false);
			WriteAttribute(pm, "draft", draft, false);
			WriteEnumAttribute(pm, "cellComments", cellComments, ST_CellComments.none);
			WriteAttribute(pm, "useFirstPageNumber", useFirstPageNumber, false);
			WriteEnumAttribute(pm, "errors", errors, ST_PrintError.displayed);
			WriteAttribute(pm, "horizontalDpi", horizontalDpi, 600);
			WriteAttribute(pm, "verticalDpi", verticalDpi, 600);
			WriteAttribute(pm, "copies", copies, 1);
			// The id goes into the relationships namespace, where ReadRelationshipId finds it.
			pm.XmlWriteManager.WriteAttribute(OfficeDocumentRelationships.Instance, "id", id);
		}

		public static void WritePageSetUpPrElement(XmlPartManagerBase pm, bool autoPageBreaks, bool fitToPage)
		{
			StartElement(pm, "pageSetUpPr");
			WriteAttribute(pm, "autoPageBreaks", autoPageBreaks, true);
			WriteAttribute(pm, "fitToPage", fitToPage, false);
		}

		public static void WritePaneElement(XmlPartManagerBase pm, double xSplit, double ySplit, string topLeftCell, ST_Pane activePane, ST_PaneState state)
		{
			StartElement(pm, "pane");
			// Splits are written only when non-zero because the read default is 0, so xSplit 2
			// with ySplit 0 gives just xSplit="2".
			if (xSplit != 0)
				WriteAttribute(pm, "xSplit", xSplit);
			if (ySplit != 0)
				WriteAttribute(pm, "ySplit", ySplit);
			pm.XmlWriteManager.WriteAttribute("topLeftCell", topLeftCell);
			WriteEnumAttribute(pm, "activePane", activePane, ST_Pane.topLeft);
			WriteEnumAttribute(pm, "state", state, ST_PaneState.split);
		}

		public static void WritePictureElement(XmlPartManagerBase pm, string id)
		{
			WriteRelationshipElement(pm, "picture", id);
		}

		public static void WritePrintOptionsElement(XmlPartManagerBase pm, bool horizontalCentered, bool verticalCentered, bool headings, bool gridLines, bool gridLinesSet)
		{
			StartElement(pm, "printOptions");
			WriteAttribute(pm, "horizontalCentered", horizontalCentered, false);
			WriteAttribute(pm, "verticalCentered", verticalCentered, false);
			WriteAttribute(pm, "headings", headings, false);
			WriteAttribute(pm, "gridLines", gridLines, false);
			WriteAttribute(pm, "gridLinesSet", gridLinesSet, true);
		}

		public static void WriteProtectedRangeElement(XmlPartManagerBase pm, string securityDescriptor, string sqref, string name, string algorithmName, string hashValue, string saltValue, uint? spinCount)
		{
			StartElement(pm, "protectedRange");
			// In this hash form the range attributes come first and the hash attributes follow
			// them.
			WriteProtectedRangeAttributes(pm, securityDescriptor, sqref, name);
			WriteHashAttributes(pm, algorithmName, hashValue, saltValue, spinCount);
		}

		public static void WriteProtectedRangeElement(XmlPartManagerBase pm, string securityDescriptor, string sqref, string name, ST_UnsignedShortHex? password)
		{
			StartElement(pm, "protectedRange");
			// In the legacy form the password comes first, followed by sqref, name and
			// securityDescriptor.
			WritePasswordAttribute(pm, password);
			WriteProtectedRangeAttributes(pm, securityDescriptor, sqref, name);
		}

		public static void WriteProtectedRangesElement(XmlPartManagerBase pm)
		{
			StartElement(pm, "protectedRanges");
		}

		public static void WriteRowBreaksElement(XmlPartManagerBase pm, uint count, uint manualBreakCount)
		{
			WritePageBreakElement(pm, "rowBreaks", count, manualBreakCount);
		}

		public static void WriteRowElement(XmlPartManagerBase pm, uint r, List<string> spans, uint s, bool customFormat, double? ht, bool hidden, bool customHeight,
			byte outlineLevel, bool collapsed, bool thickTop, bool thickBot, bool ph)
		{
			StartElement(pm, "row");
			// r is written on every call. spans is written only when the list has items, which are
			// joined by spaces.
			WriteAttribute(pm, "r", r);
			WriteListAttribute(pm, "spans", spans);
			WriteAttribute(pm, "s", s, 0);
			WriteAttribute(pm, "customFormat", customFormat, false);
			// ht is written only when it holds a value.
			WriteAttribute(pm, "ht", ht);
			WriteAttribute(pm, "hidden", hidden, false);
			WriteAttribute(pm, "customHeight", customHeight, false);
			// outlineLevel is a byte and goes through the uint overload, so 0 is omitted.
			WriteAttribute(pm, "outlineLevel", outlineLevel, 0);
			WriteAttribute(pm, "collapsed", collapsed, false);
			WriteAttribute(pm, "thickTop", thickTop, false);
			WriteAttribute(pm, "thickBot", thickBot, false);
			WriteAttribute(pm, "ph", ph, false);
		}

		public static void WriteSelectionElement(XmlPartManagerBase pm, ST_Pane pane, string activeCell, uint activeCellId, List<string> sqref)
		{
			StartElement(pm, "selection");
			// pane is omitted at topLeft and activeCellId at 0. The sqref references are joined by
			// spaces and left out when the list is null or empty.
			WriteEnumAttribute(pm, "pane", pane, ST_Pane.topLeft);
			pm.XmlWriteManager.WriteAttribute("activeCell", activeCell);
			WriteAttribute(pm, "activeCellId", activeCellId, 0);
			WriteListAttribute(pm, "sqref", sqref);
		}

		public static void WriteSheetCalcPrElement(XmlPartManagerBase pm, bool fullCalcOnLoad)
		{
			StartElement(pm, "sheetCalcPr");
			WriteAttribute(pm, "fullCalcOnLoad", fullCalcOnLoad, false);
		}

		public static void WriteSheetDataElement(XmlPartManagerBase pm)
		{
			StartElement(pm, "sheetData");
		}

		public static void WriteSheetFormatPrElement(XmlPartManagerBase pm, double defaultRowHeight, uint baseColWidth, double? defaultColWidth, bool customHeight, bool zeroHeight,
			bool thickTop, bool thickBottom, byte outlineLevelRow, byte outlineLevelCol)
		{
			StartElement(pm, "sheetFormatPr");
			// The attribute order here differs from the order in ReadSheetFormatPrElement, which
			// reads by name and is unaffected. defaultRowHeight is written on every call, and
			// defaultColWidth only when it holds a value.
			WriteAttribute(pm, "baseColWidth", baseColWidth, 8);
			WriteAttribute(pm, "defaultColWidth", defaultColWidth);
			WriteAttribute(pm, "defaultRowHeight", defaultRowHeight);
			WriteAttribute(pm, "customHeight", customHeight, false);
			WriteAttribute(pm, "zeroHeight", zeroHeight, false);
			WriteAttribute(pm, "thickTop", thickTop, false);
			WriteAttribute(pm, "thickBottom", thickBottom, false);
			WriteAttribute(pm, "outlineLevelRow", outlineLevelRow, 0);
			WriteAttribute(pm, "outlineLevelCol", outlineLevelCol, 0);
		}

		public static void WriteSheetPrElement(XmlPartManagerBase pm, bool syncHorizontal, bool syncVertical, string syncRef, bool transitionEvaluation, bool transitionEntry, bool published,
			string codeName, bool filterMode, bool enableFormatConditionsCalculation)
		{
			StartElement(pm, "sheetPr");
			WriteAttribute(pm, "syncHorizontal", syncHorizontal, false);
			WriteAttribute(pm, "syncVertical", syncVertical, false);
			pm.XmlWriteManager.WriteAttribute("syncRef", syncRef);
			WriteAttribute(pm, "transitionEvaluation", transitionEvaluation, false);
			WriteAttribute(pm, "transitionEntry", transitionEntry, false);
			// published and enableFormatConditionsCalculation are omitted at true, and the other
			// flags are omitted at false.
			WriteAttribute(pm, "published", published, true);
			pm.XmlWriteManager.WriteAttribute("codeName", codeName);
			WriteAttribute(pm, "filterMode", filterMode, false);
			WriteAttribute(pm, "enableFormatConditionsCalculation", enableFormatConditionsCalculation, true);
		}

		public static void WriteSheetProtectionElement(XmlPartManagerBase pm, string algorithmName, string hashValue, string saltValue, uint? spinCount, bool sheet,
			bool objects, bool scenarios, bool formatCells, bool formatColumns, bool formatRows, bool insertColumns, bool insertRows, bool insertHyperlinks,
			bool deleteColumns, bool deleteRows, bool selectLockedCells, bool sort, bool autoFilter, bool pivotTables, bool selectUnlockedCells)
		{
			StartElement(pm, "sheetProtection");
			// The hash attributes come first, followed by the sixteen flags.
			WriteHashAttributes(pm, algorithmName, hashValue, saltValue, spinCount);
			WriteSheetProtectionFlags(pm, sheet, objects, scenarios, formatCells, formatColumns, formatRows, insertColumns, insertRows, insertHyperlinks,
				deleteColumns, deleteRows, selectLockedCells, sort, autoFilter, pivotTables, selectUnlockedCells);
		}

		public static void WriteSheetProtectionElement(XmlPartManagerBase pm, ST_UnsignedShortHex? password, bool sheet,
			bool objects, bool scenarios, bool formatCells, bool formatColumns, bool formatRows, bool insertColumns, bool insertRows, bool insertHyperlinks,
			bool deleteColumns, bool deleteRows, bool selectLockedCells, bool sort, bool autoFilter, bool pivotTables, bool selectUnlockedCells)
		{
			StartElement(pm, "sheetProtection");
			// The legacy form writes the password, if there is one, before the same sixteen flags.
			WritePasswordAttribute(pm, password);
			WriteSheetProtectionFlags(pm, sheet, objects, scenarios, formatCells, formatColumns, formatRows, insertColumns, insertRows, insertHyperlinks,
				deleteColumns, deleteRows, selectLockedCells, sort, autoFilter, pivotTables, selectUnlockedCells);
		}

		public static void WriteSheetViewElement(XmlPartManagerBase pm, uint workbookViewId, bool windowProtection, bool showFormulas, bool showGridLines, bool showRowColHeaders,
			bool showZeros, bool rightToLeft, bool tabSelected, bool showRuler, bool showOutlineSymbols, bool defaultGridColor, bool showWhiteSpace,
			ST_SheetViewType view, string topLeftCell, uint colorId, uint zoomScale, uint zoomScaleNormal, uint zoomScalePageBreakView, uint zoomScalePageLayoutView)
		{
			StartElement(pm, "sheetView");
			WriteAttribute(pm, "windowProtection", windowProtection, false);
			WriteAttribute(pm, "showFormulas", showFormulas, false);
			WriteAttribute(pm, "showGridLines", showGridLines, true);
			WriteAttribute(pm, "showRowColHeaders", showRowColHeaders, true);
			WriteAttribute(pm, "showZeros", showZeros, true);
			WriteAttribute(pm, "rightToLeft", rightToLeft, false);
			WriteAttribute(pm, "tabSelected", tabSelected, false);
			WriteAttribute(pm, "showRuler", showRuler, true);
			WriteAttribute(pm, "showOutlineSymbols", showOutlineSymbols, true);
			WriteAttribute(pm, "defaultGridColor", defaultGridColor, true);
			WriteAttribute(pm, "showWhiteSpace", showWhiteSpace, true);
			WriteEnumAttribute(pm, "view", view, ST_SheetViewType.normal);
			pm.XmlWriteManager.WriteAttribute("topLeftCell", topLeftCell);
			WriteAttribute(pm, "colorId", colorId, 64);
			WriteAttribute(pm, "zoomScale", zoomScale, 100);
			WriteAttribute(pm, "zoomScaleNormal", zoomScaleNormal, 0);
			// The zoomScalePageBreakView parameter is written under the zoomScaleSheetLayoutView
			// name, the same name ReadSheetViewElement reads it from.
			WriteAttribute(pm, "zoomScaleSheetLayoutView", zoomScalePageBreakView, 0);
			WriteAttribute(pm, "zoomScalePageLayoutView", zoomScalePageLayoutView, 0);
			// workbookViewId is written last and has no default check, so it appears on every
			// call, even as 0.
			WriteAttribute(pm, "workbookViewId", workbookViewId);
		}

		public static void WriteSheetViewsElement(XmlPartManagerBase pm)
		{
			StartElement(pm, "sheetViews");
		}

		public static void WriteTabColorElement(XmlPartManagerBase pm, bool? auto, uint? indexed, string rgb, uint? theme, double tint)
		{
			// tabColor uses the shared CT_Color writer, so it follows the same omission rules as
			// every colour element.
			StartColorElement(pm, "tabColor", auto, indexed, rgb, theme, tint);
		}

		public static void WriteTablePartElement(XmlPartManagerBase pm, string id)
		{
			WriteRelationshipElement(pm, "tablePart", id);
		}

		public static void WriteTablePartsElement(XmlPartManagerBase pm, uint count)
		{
			StartElement(pm, "tableParts");
			// count is written on every call, even when 0.
			WriteAttribute(pm, "count", count);
		}

		/// <summary>
		/// Starts the v element and writes its text; the caller ends the element.
		/// </summary>
		public static void WriteVElementFast(XmlPartManagerBase pm, string value)
		{
			StartElement(pm, "v");
			// Goes through WriteValue, so a null value leaves the element empty.
			WriteValue(pm, value);
		}

		/// <summary>
		/// Starts the root element of a worksheet part, declaring the main namespace as the default namespace and the relationships namespace.
		/// </summary>
		public static void WriteWorksheetElement(XmlPartManagerBase pm)
		{
			// As the part's root, this is written before every other element, and its namespace
			// declarations hold for all of them.
			WriteRootElement(pm, "worksheet");
		}

		#endregion // Write
	}
}
