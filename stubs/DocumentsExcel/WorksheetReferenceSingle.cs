// Stand-in for the reference a formula makes to one worksheet; it keeps the sheet's index and name but resolves no cell or
// region to a calc reference (every lookup gives the #REF! reference).
using Infragistics.Documents.Excel.CalcEngine;
using Infragistics.Documents.Excel.FormulaUtilities.CalcEngine;

namespace Infragistics.Documents.Excel
{
	internal class WorksheetReferenceSingle : WorksheetReference
	{
		private readonly int _worksheetIndex;
		private readonly string _name;

		protected WorksheetReferenceSingle(WorkbookReferenceBase workbookReference)
			: this(workbookReference, -1, null)
		{
		}

		public WorksheetReferenceSingle(WorkbookReferenceBase workbookReference, int worksheetIndex, string name)
			: base(workbookReference)
		{
			_worksheetIndex = worksheetIndex;
			_name = name;
		}

		public override int FirstWorksheetIndex { get { return _worksheetIndex; } }
		public override bool IsConnected { get { return this.WorkbookReference.IsConnected; } }
		public override bool IsExternal { get { return this.WorkbookReference.IsExternal; } }
		public override string Name { get { return _name; } }
		public override object NamedReferenceScope { get { return this; } }

		internal override WorksheetReference Connect(WorkbookReferenceBase workbookReference)
		{
			return workbookReference.GetWorksheetReference(this.FirstWorksheetIndex);
		}

		public override IExcelCalcReference GetCalcReference(WorksheetCellAddress cellAddress) { return ExcelReferenceError.Instance; }
		public override IExcelCalcReference GetCalcReference(WorksheetRegionAddress regionAddress) { return ExcelReferenceError.Instance; }
		public override IExcelCalcReference GetMultiSheetCalcReference(WorksheetReference lastSheetReference, WorksheetCellAddress cellAddress) { return ExcelReferenceError.Instance; }
		public override IExcelCalcReference GetMultiSheetCalcReference(WorksheetReference lastSheetReference, WorksheetRegionAddress regionAddress) { return ExcelReferenceError.Instance; }

		public override NamedReferenceBase GetNamedReference(string name)
		{
			return this.WorkbookReference.GetNamedReference(name, this, false)
				?? this.WorkbookReference.GetNamedReference(name, this.WorkbookReference.WorkbookScope, true);
		}
	}
}
