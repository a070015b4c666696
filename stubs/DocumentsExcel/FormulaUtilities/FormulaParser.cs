// Stand-in for the formula parser (the part that builds formulas; the address lexers are real): it parses nothing, a formula
// keeps its text and has no tokens (see Formula).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Infragistics.Documents.Excel.FormulaUtilities
{
	internal static partial class FormulaParser
	{
		public static FormulaContext CreateFormulaContext(Workbook workbook, Worksheet worksheet, WorksheetRow owningCellRow, short owningCellColumnIndex,
			CultureInfo culture, CellReferenceMode cellReferenceMode, FormulaType type)
		{
			return new FormulaContext(workbook, worksheet, owningCellRow, owningCellColumnIndex, null);
		}

		public static Formula ParseFormula(string value, CellReferenceMode cellReferenceMode, FormulaType type, WorkbookFormat format, CultureInfo culture,
			List<WorkbookReferenceBase> externalReferences, int owningCellRowIndex, short owningCellColumnIndex, out Exception exception)
		{
			exception = null;
			return Formula.Parse(value, cellReferenceMode, type, format, culture, externalReferences);
		}
	}
}
