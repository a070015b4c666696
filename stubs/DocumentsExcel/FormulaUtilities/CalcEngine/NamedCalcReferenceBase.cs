// Stand-in for the calc engine's references to named references; the name's formula is never evaluated and its value is empty.
using Infragistics.Documents.Excel.CalcEngine;

namespace Infragistics.Documents.Excel.FormulaUtilities.CalcEngine
{
	internal abstract class NamedCalcReferenceBase : RefBase
	{
		public override short ColumnIndex { get { return -1; } }
		public override bool IsNamedReference { get { return true; } }
		public override WorksheetRow Row { get { return null; } }
		protected override ExcelCalcValue ValueInternal { get { return null; } }
		public override bool ContainsReference(IExcelCalcReference inReference) { return false; }
		public override bool IsSubsetReference(IExcelCalcReference inReference) { return false; }
	}
}
