// Stand-in for the reference a formula makes to one or more worksheets of a workbook; it resolves no cell or region to a
// calc reference (every lookup gives the #REF! reference).
using Infragistics.Documents.Excel.CalcEngine;

namespace Infragistics.Documents.Excel
{
	internal abstract class WorksheetReference
	{
		protected WorksheetReference(WorkbookReferenceBase workbookReference)
		{
			this.WorkbookReference = workbookReference;
		}

		public abstract int FirstWorksheetIndex { get; }
		public abstract bool IsConnected { get; }
		public abstract bool IsExternal { get; }
		public virtual int LastWorksheetIndex { get { return this.FirstWorksheetIndex; } }
		public abstract string Name { get; }
		public abstract object NamedReferenceScope { get; }
		public WorkbookReferenceBase WorkbookReference { get; private set; }

		internal abstract WorksheetReference Connect(WorkbookReferenceBase workbookReference);
		public abstract IExcelCalcReference GetCalcReference(WorksheetCellAddress cellAddress);
		public abstract IExcelCalcReference GetCalcReference(WorksheetRegionAddress regionAddress);
		public abstract IExcelCalcReference GetMultiSheetCalcReference(WorksheetReference lastSheetReference, WorksheetCellAddress cellAddress);
		public abstract IExcelCalcReference GetMultiSheetCalcReference(WorksheetReference lastSheetReference, WorksheetRegionAddress regionAddress);
		public abstract NamedReferenceBase GetNamedReference(string name);
	}
}
