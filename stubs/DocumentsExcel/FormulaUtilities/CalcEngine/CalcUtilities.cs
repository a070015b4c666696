// Stand-in for the helpers between the object model and the calc engine; it parses no reference text and groups no regions.
using System.Collections.Generic;
using Infragistics.Documents.Excel.CalcEngine;
using Infragistics.Documents.Excel.FormulaUtilities.Tokens;

namespace Infragistics.Documents.Excel.FormulaUtilities.CalcEngine
{
	internal static class CalcUtilities
	{
		public static ExcelCalcValue CreateExcelCalcValue(object value)
		{
			return new ExcelCalcValue(value);
		}

		public static TokenClass GetExpectedFormulaResultTokenClass(RefBase formulaOwner)
		{
			return TokenClass.Value;
		}

		public static IExcelCalcReference GetReference(string reference, WorksheetRow row, short columnIndex, Worksheet worksheet, Workbook workbook)
		{
			return ExcelReferenceError.Instance;
		}

		public static IList<WorksheetRegion> GetRegionGroup(RefBase reference)
		{
			return reference.GetRegionGroup() ?? new WorksheetRegion[0];
		}
	}
}
