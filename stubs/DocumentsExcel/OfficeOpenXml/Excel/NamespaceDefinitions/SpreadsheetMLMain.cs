// Stand-in for the members of the SpreadsheetML main namespace that read and write the controls, data validations and
// external links of a worksheet part: every Read* member gives empty values (nulls, zeros, false) and every Write* member
// writes nothing.
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions
{
	internal sealed partial class SpreadsheetMLMain
	{
		#region Read (controls, data validations)

		public static void ReadControlElement(XmlPartManagerBase pm, out uint shapeId, out string id, out string name)
		{
			shapeId = 0; id = name = null;
		}

		public static void ReadControlPrElement(XmlPartManagerBase pm, out bool autoFill, out bool autoLine, out bool autoPict, out bool defaultSize, out bool disabled, out bool locked, out bool print, out bool recalcAlways, out bool uiObject,
			out string linkedCell, out string listFillRange, out string macro, out string pict, out string drawHatch, out string objectType)
		{
			autoFill = autoLine = autoPict = defaultSize = disabled = locked = print = recalcAlways = uiObject = false;
			linkedCell = listFillRange = macro = pict = drawHatch = objectType = null;
		}

		/// <summary>
		/// Here sqref is null and the rest comes from
		/// SpreadsheetML2009Main.ReadDataValidationElement, so both readers give the same empty
		/// rule with no cell range. The library reads sqref and the other attributes from the
		/// dataValidation element.
		/// </summary>
		public static void ReadDataValidationElement(XmlPartManagerBase pm, out string sqref, out ST_DataValidationType type, out ST_DataValidationErrorStyle errorStyle, out ST_DataValidationImeMode imeMode, out ST_DataValidationOperator @operator,
			out bool allowBlank, out bool showDropDown, out bool showInputMessage, out bool showErrorMessage, out string errorTitle, out string error, out string promptTitle, out string prompt)
		{
			sqref = null;
			SpreadsheetML2009Main.ReadDataValidationElement(pm, out type, out errorStyle, out imeMode, out @operator, out allowBlank, out showDropDown, out showInputMessage, out showErrorMessage, out errorTitle, out error, out promptTitle, out prompt);
		}

		public static void ReadDataValidationsElement(XmlPartManagerBase pm, out bool disablePrompts, out uint? xWindow, out uint? yWindow, out uint? count)
		{
			disablePrompts = false; xWindow = yWindow = count = null;
		}

		public static void ReadFormula1Element(XmlPartManagerBase pm, out string value)
		{
			value = null;
		}

		public static void ReadFormula2Element(XmlPartManagerBase pm, out string value)
		{
			value = null;
		}

		#endregion // Read (controls, data validations)

		#region Read (external links)

		/// <summary>
		/// A cell of an external link sheet comes back with no reference or style index, and
		/// ReadRowElement gives row 0. The library reads r, t and s from the part instead.
		/// </summary>
		public static void ReadCellElement(XmlPartManagerBase pm, out string r, out ST_CellType t, out uint? s)
		{
			r = null; t = default(ST_CellType); s = null;
		}

		public static void ReadExternalBookElement(XmlPartManagerBase pm, out string id)
		{
			id = null;
		}

		public static void ReadOleItemElement(XmlPartManagerBase pm, out string name, out bool icon, out bool advise, out bool preferPic)
		{
			name = null; icon = advise = preferPic = false;
		}

		public static void ReadOleLinkElement(XmlPartManagerBase pm, out string id, out string progId)
		{
			id = progId = null;
		}

		public static void ReadRowElement(XmlPartManagerBase pm, out uint r)
		{
			r = 0;
		}

		public static void ReadSheetDataElement(XmlPartManagerBase pm, out uint sheetId, out bool refreshError)
		{
			sheetId = 0; refreshError = false;
		}

		public static void ReadSheetNameElement(XmlPartManagerBase pm, out string val)
		{
			val = null;
		}

		#endregion // Read (external links)

		#region Write (controls, data validations)

		public static void WriteControlElement(XmlPartManagerBase pm, uint shapeId, string id, string name) { }

		public static void WriteControlsElement(XmlPartManagerBase pm) { }

		public static void WriteDataValidationElement(XmlPartManagerBase pm, string sqref, ST_DataValidationType type, ST_DataValidationErrorStyle errorStyle, ST_DataValidationImeMode imeMode, ST_DataValidationOperator @operator,
			bool allowBlank, bool showDropDown, bool showInputMessage, bool showErrorMessage, string errorTitle, string error, string promptTitle, string prompt) { }

		public static void WriteDataValidationsElement(XmlPartManagerBase pm, bool disablePrompts, uint? xWindow, uint? yWindow, uint? count) { }

		public static void WriteFormula1Element(XmlPartManagerBase pm, string value) { }

		public static void WriteFormula2Element(XmlPartManagerBase pm, string value) { }

		#endregion // Write (controls, data validations)

		#region Write (external links)

		public static void WriteCellElement(XmlPartManagerBase pm, string r, ST_CellType t, int s) { }

		public static void WriteExternalBookElement(XmlPartManagerBase pm, string id) { }

		public static void WriteExternalLinkElement(XmlPartManagerBase pm) { }

		public static void WriteOleItemElement(XmlPartManagerBase pm, string name, bool icon, bool advise, bool preferPic) { }

		public static void WriteOleItemsElement(XmlPartManagerBase pm) { }

		public static void WriteOleLinkElement(XmlPartManagerBase pm, string id, string progId) { }

		public static void WriteRowElement(XmlPartManagerBase pm, uint r) { }

		public static void WriteSheetDataElement(XmlPartManagerBase pm, uint sheetId, bool refreshError) { }

		public static void WriteSheetDataSetElement(XmlPartManagerBase pm) { }

		public static void WriteSheetNameElement(XmlPartManagerBase pm, string val) { }

		public static void WriteSheetNamesElement(XmlPartManagerBase pm) { }

		public static void WriteVElement(XmlPartManagerBase pm, string value) { }

		#endregion // Write (external links)
	}
}
