// Stand-in for the reference a formula makes to a range of worksheets (Sheet1:Sheet3); it resolves nothing (#REF!).
using Infragistics.Documents.Excel.CalcEngine;
using Infragistics.Documents.Excel.FormulaUtilities.CalcEngine;

namespace Infragistics.Documents.Excel
{
	internal class WorksheetReferenceMulti : WorksheetReference
	{
		private readonly WorksheetReferenceSingle _first;
		private readonly WorksheetReferenceSingle _last;

		public WorksheetReferenceMulti(WorksheetReferenceSingle first, WorksheetReferenceSingle last)
			: base(first.WorkbookReference)
		{
			_first = first;
			_last = last;
		}

		public override int FirstWorksheetIndex { get { return _first.FirstWorksheetIndex; } }
		public override bool IsConnected { get { return _first.IsConnected; } }
		public override bool IsExternal { get { return _first.IsExternal; } }
		public override int LastWorksheetIndex { get { return _last.FirstWorksheetIndex; } }
		public override string Name { get { return _first.Name + ":" + _last.Name; } }
		public override object NamedReferenceScope { get { return this.WorkbookReference.WorkbookScope; } }

		internal override WorksheetReference Connect(WorkbookReferenceBase workbookReference)
		{
			return workbookReference.GetMultiSheetReference(
				workbookReference.GetWorksheetReference(this.FirstWorksheetIndex), workbookReference.GetWorksheetReference(this.LastWorksheetIndex));
		}

		public override IExcelCalcReference GetCalcReference(WorksheetCellAddress cellAddress) { return ExcelReferenceError.Instance; }
		public override IExcelCalcReference GetCalcReference(WorksheetRegionAddress regionAddress) { return ExcelReferenceError.Instance; }
		public override IExcelCalcReference GetMultiSheetCalcReference(WorksheetReference lastSheetReference, WorksheetCellAddress cellAddress) { return ExcelReferenceError.Instance; }
		public override IExcelCalcReference GetMultiSheetCalcReference(WorksheetReference lastSheetReference, WorksheetRegionAddress regionAddress) { return ExcelReferenceError.Instance; }
		public override NamedReferenceBase GetNamedReference(string name) { return this.WorkbookReference.GetNamedReference(name, this.NamedReferenceScope, true); }
	}
}
