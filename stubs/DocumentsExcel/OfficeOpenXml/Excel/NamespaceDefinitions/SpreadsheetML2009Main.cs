// Stand-in for the SpreadsheetML 2009 extension namespace reader/writer of the XLSX part framework.
// It does not read or write XML: every Read* member returns empty values and every Write* member writes nothing.
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions
{
	internal sealed class SpreadsheetML2009Main : XmlNamespaceDefinitionBase
	{
		public static readonly SpreadsheetML2009Main Instance = new SpreadsheetML2009Main();

		private SpreadsheetML2009Main() { }

		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			return "http://schemas.microsoft.com/office/spreadsheetml/2009/9/main";
		}

		public override string NamespacePrefix
		{
			get { return "x14"; }
		}

		public const string OleItemTag = "http://schemas.microsoft.com/office/spreadsheetml/2009/9/main/oleItem";

		public static void ReadOleItemElement(XmlPartManagerBase pm, out string name, out bool icon, out bool advise, out bool preferPic)
		{
			name = null; icon = advise = preferPic = false;
		}

		/// <summary>
		/// Each out value is its type's default whatever the element holds, so a data validation
		/// read from the x14 list comes back with no titles, message or prompt and every flag off.
		/// The library reads these from the element's attributes instead.
		/// </summary>
		public static void ReadDataValidationElement(XmlPartManagerBase pm, out ST_DataValidationType type, out ST_DataValidationErrorStyle errorStyle, out ST_DataValidationImeMode imeMode, out ST_DataValidationOperator @operator,
			out bool allowBlank, out bool showDropDown, out bool showInputMessage, out bool showErrorMessage, out string errorTitle, out string error, out string promptTitle, out string prompt)
		{
			type = default(ST_DataValidationType); errorStyle = default(ST_DataValidationErrorStyle); imeMode = default(ST_DataValidationImeMode); @operator = default(ST_DataValidationOperator);
			allowBlank = showDropDown = showInputMessage = showErrorMessage = false;
			errorTitle = error = promptTitle = prompt = null;
		}

		public static void ReadDataValidationsElement(XmlPartManagerBase pm, out bool disablePrompts, out uint? xWindow, out uint? yWindow, out uint? count)
		{
			disablePrompts = false; xWindow = yWindow = count = null;
		}

		public static void ReadSlicerElement(XmlPartManagerBase pm, out string id)
		{
			id = null;
		}

		public static void WriteDataValidationElement(XmlPartManagerBase pm, ST_DataValidationType type, ST_DataValidationErrorStyle errorStyle, ST_DataValidationImeMode imeMode, ST_DataValidationOperator @operator,
			bool allowBlank, bool showDropDown, bool showInputMessage, bool showErrorMessage, string errorTitle, string error, string promptTitle, string prompt) { }

		public static void WriteDataValidationsElement(XmlPartManagerBase pm, bool disablePrompts, uint? xWindow, uint? yWindow, uint? count) { }

		public static void WriteFormula1Element(XmlPartManagerBase pm) { }

		public static void WriteFormula2Element(XmlPartManagerBase pm) { }

		public static void WriteSlicerElement(XmlPartManagerBase pm, string id) { }

		public static void WriteSlicerListElement(XmlPartManagerBase pm) { }
	}
}
