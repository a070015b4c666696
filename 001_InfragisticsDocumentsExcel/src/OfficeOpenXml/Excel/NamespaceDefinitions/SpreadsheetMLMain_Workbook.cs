/*
 * Reads and writes the workbook part's own elements: calculation mode, plain and custom workbook
 * views, defined names, the sheet list, workbook properties and workbook protection. Each Read
 * member hands its values back through out parameters, and the matching Write member takes the
 * same values in the same order, so the defaults on both sides have to stay in step. The Write
 * members that take only pm open a container element whose children come from the other Write
 * members. These members keep no state of their own; all reading and writing goes through pm's
 * XmlReadManager and XmlWriteManager.
 */
using System.Globalization;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions
{
	// The elements of the workbook part (workbook.xml). Each Write* member starts its element and writes its attributes
	// (attributes at their schema default are left out); the caller writes the children and ends the element. Each Read*
	// member reads the current element's attributes, giving the schema default for a missing one.
	internal sealed partial class SpreadsheetMLMain
	{
		#region Read (workbook)

		public static void ReadCalcPrElement(XmlPartManagerBase pm, out string calcMode)
		{
			// A missing calcMode reads as auto, and WriteCalcPrElement passes null for auto, so a
			// round trip keeps that default.
			calcMode = ReadAttribute(pm, "calcMode") ?? "auto";
		}

		public static void ReadCustomWorkbookViewElement(XmlPartManagerBase pm, out string name, out ST_Guid guid, out bool includePrintSettings, out bool includeHiddenRowCol)
		{
			name = ReadAttribute(pm, "name");
			guid = ReadGuid(pm, "guid");
			// Both include flags default to true, which WriteCustomWorkbookViewElement also leaves
			// out at true. The windowWidth, windowHeight and activeSheetId that it writes are not
			// returned here.
			includePrintSettings = ReadBoolean(pm, "includePrintSettings", true);
			includeHiddenRowCol = ReadBoolean(pm, "includeHiddenRowCol", true);
		}

		public static void ReadDefinedNameElement(XmlPartManagerBase pm, out string name, out uint? localSheetId, out bool hidden, out string value)
		{
			name = ReadAttribute(pm, "name");
			localSheetId = ReadNullableUInt(pm, "localSheetId");
			hidden = ReadBoolean(pm, "hidden", false);
			// No ST_Xstring.Decode is applied to this text, unlike ReadTElement. On writing,
			// WriteDefinedNameElement writes only the attributes, so the caller has to supply this
			// text.
			value = pm.XmlReadManager.CurrentElementValue;
		}

		public static void ReadSheetElement(XmlPartManagerBase pm, out string name, out uint sheetId, out ST_SheetState state, out string id)
		{
			name = ReadAttribute(pm, "name");
			// A missing sheetId reads as 0, and a missing state reads as visible, the value
			// WriteSheetElement leaves out.
			sheetId = ReadUInt(pm, "sheetId", 0);
			state = ReadEnum(pm, "state", ST_SheetState.visible);
			// The relationship id links this sheet entry to its worksheet part; WriteSheetElement
			// writes it in the OfficeDocumentRelationships namespace.
			id = ReadRelationshipId(pm);
		}

		public static void ReadWorkbookPrElement(XmlPartManagerBase pm, out bool date1904)
		{
			date1904 = ReadBoolean(pm, "date1904", false);
		}

		public static void ReadWorkbookProtectionElement(XmlPartManagerBase pm, out ST_UnsignedShortHex? workbookPassword, out string workbookAlgorithmName,
			out string workbookHashValue, out string workbookSaltValue, out uint? workbookSpinCount, out bool lockStructure, out bool lockWindows)
		{
			string password = ReadAttribute(pm, "workbookPassword");
			ushort passwordValue;
			// The password is hex with no 0x prefix: "CC3D" gives 52285. A missing value, text
			// that is not hex, or a value above FFFF such as "10000" fails TryParse and gives
			// null, not an exception.
			workbookPassword = password != null && ushort.TryParse(password, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out passwordValue)
				? (ST_UnsignedShortHex)passwordValue
				: (ST_UnsignedShortHex?)null;
			workbookAlgorithmName = ReadAttribute(pm, "workbookAlgorithmName");
			workbookHashValue = ReadAttribute(pm, "workbookHashValue");
			workbookSaltValue = ReadAttribute(pm, "workbookSaltValue");
			workbookSpinCount = ReadNullableUInt(pm, "workbookSpinCount");
			lockStructure = ReadBoolean(pm, "lockStructure", false);
			lockWindows = ReadBoolean(pm, "lockWindows", false);
		}

		public static void ReadWorkbookViewElement(XmlPartManagerBase pm, out uint activeTab)
		{
			activeTab = ReadUInt(pm, "activeTab", 0);
		}

		#endregion // Read (workbook)

		#region Write (workbook)

		public static void WriteBookViewsElement(XmlPartManagerBase pm)
		{
			StartElement(pm, "bookViews");
		}

		public static void WriteCalcPrElement(XmlPartManagerBase pm, string calcMode)
		{
			StartElement(pm, "calcPr");
			pm.XmlWriteManager.WriteAttribute("calcMode", calcMode == "auto" ? null : calcMode);
		}

		public static void WriteCustomWorkbookViewElement(XmlPartManagerBase pm, string name, ST_Guid guid, bool includePrintSettings, bool includeHiddenRowCol,
			uint windowWidth, uint windowHeight, uint activeSheetId)
		{
			StartElement(pm, "customWorkbookView");
			pm.XmlWriteManager.WriteAttribute("name", name);
			WriteAttribute(pm, "guid", guid);
			WriteAttribute(pm, "includePrintSettings", includePrintSettings, true);
			WriteAttribute(pm, "includeHiddenRowCol", includeHiddenRowCol, true);
			WriteAttribute(pm, "windowWidth", windowWidth);
			WriteAttribute(pm, "windowHeight", windowHeight);
			WriteAttribute(pm, "activeSheetId", activeSheetId);
		}

		public static void WriteCustomWorkbookViewsElement(XmlPartManagerBase pm)
		{
			StartElement(pm, "customWorkbookViews");
		}

		public static void WriteDefinedNameElement(XmlPartManagerBase pm, string name, uint? localSheetId, bool hidden)
		{
			StartElement(pm, "definedName");
			pm.XmlWriteManager.WriteAttribute("name", name);
			WriteAttribute(pm, "localSheetId", localSheetId);
			WriteAttribute(pm, "hidden", hidden, false);
		}

		public static void WriteDefinedNamesElement(XmlPartManagerBase pm)
		{
			StartElement(pm, "definedNames");
		}

		public static void WriteSheetElement(XmlPartManagerBase pm, string name, uint sheetId, ST_SheetState state, string id)
		{
			StartElement(pm, "sheet");
			pm.XmlWriteManager.WriteAttribute("name", name);
			WriteAttribute(pm, "sheetId", sheetId);
			WriteEnumAttribute(pm, "state", state, ST_SheetState.visible);
			pm.XmlWriteManager.WriteAttribute(OfficeDocumentRelationships.Instance, "id", id);
		}

		public static void WriteSheetsElement(XmlPartManagerBase pm)
		{
			StartElement(pm, "sheets");
		}

		public static void WriteWorkbookElement(XmlPartManagerBase pm)
		{
			WriteRootElement(pm, "workbook");
		}

		public static void WriteWorkbookPrElement(XmlPartManagerBase pm, bool date1904)
		{
			StartElement(pm, "workbookPr");
			WriteAttribute(pm, "date1904", date1904, false);
		}

		public static void WriteWorkbookProtectionElement(XmlPartManagerBase pm, ST_UnsignedShortHex? workbookPassword, string workbookAlgorithmName,
			string workbookHashValue, string workbookSaltValue, uint? workbookSpinCount, bool lockStructure, bool lockWindows)
		{
			StartElement(pm, "workbookProtection");
			// X4 always writes four upper-case hex digits, so a password read from "ab" (171) is
			// written back as "00AB", which ReadWorkbookProtectionElement parses to the same
			// value.
			pm.XmlWriteManager.WriteAttribute("workbookPassword", workbookPassword == null ? null : ((ushort)workbookPassword.Value).ToString("X4", CultureInfo.InvariantCulture));
			WriteAttribute(pm, "lockStructure", lockStructure, false);
			WriteAttribute(pm, "lockWindows", lockWindows, false);
			pm.XmlWriteManager.WriteAttribute("workbookAlgorithmName", workbookAlgorithmName);
			pm.XmlWriteManager.WriteAttribute("workbookHashValue", workbookHashValue);
			pm.XmlWriteManager.WriteAttribute("workbookSaltValue", workbookSaltValue);
			WriteAttribute(pm, "workbookSpinCount", workbookSpinCount);
		}

		public static void WriteWorkbookViewElement(XmlPartManagerBase pm, uint activeTab)
		{
			StartElement(pm, "workbookView");
			// 0 is both the default passed here and the default ReadWorkbookViewElement gives for
			// a missing activeTab, so a view whose first tab is active is written without the
			// attribute.
			WriteAttribute(pm, "activeTab", activeTab, 0);
		}

		#endregion // Write (workbook)
	}
}
