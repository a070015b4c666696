// Stand-in for the calc engine's reference that stands for #REF!; its value is #REF! and it refers to nothing.
using System.Collections.Generic;
using Infragistics.Documents.Excel.CalcEngine;

namespace Infragistics.Documents.Excel.FormulaUtilities.CalcEngine
{
	internal sealed class ExcelReferenceError : RefBase
	{
		public static readonly ExcelReferenceError Instance = new ExcelReferenceError();

		private ExcelReferenceError()
		{
		}

		public override short ColumnIndex { get { return -1; } }
		public override string ElementName { get { return "#REF!"; } }
		public override WorksheetRow Row { get { return null; } }
		protected override ExcelCalcValue ValueInternal { get { return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Reference)); } }
		public override bool ContainsReference(IExcelCalcReference inReference) { return false; }
		protected override bool EqualsReferenceHelper(IExcelCalcReference resolvedReference) { return resolvedReference == this; }
		public override int GetHashCode() { return 0; }
		public override bool IsSubsetReference(IExcelCalcReference inReference) { return false; }
	}
}
