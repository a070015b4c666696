namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Represents the various file formats in which a workbook can be saved.
	/// </summary>
	public enum WorkbookFormat
	{
		/// <summary>The format is not defined.</summary>
		Undefined = -1,

		/// <summary>The Excel 97-2003 binary format (.xls).</summary>
		Excel97To2003 = 0,

		/// <summary>The Excel 2007 XML format (.xlsx).</summary>
		Excel2007 = 1,

		/// <summary>The Excel 2007 macro-enabled format (.xlsm).</summary>
		Excel2007MacroEnabled = 2,

		/// <summary>The Excel 2007 macro-enabled template format (.xltm).</summary>
		Excel2007MacroEnabledTemplate = 3,

		/// <summary>The Excel 2007 template format (.xltx).</summary>
		Excel2007Template = 4,

		/// <summary>The Excel 97-2003 template format (.xlt).</summary>
		Excel97To2003Template = 5,

		/// <summary>The Strict Open XML format (.xlsx).</summary>
		StrictOpenXml = 6,
	}
}
