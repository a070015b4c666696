using Infragistics.Documents.Excel.CalcEngine;
using Infragistics.Documents.Excel.FormulaUtilities.CalcEngine;
using Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords;

namespace Infragistics.Documents.Excel.Serialization
{
	/// <summary>
	/// Sheet reference for linking an external workbook (EXTSHEET
	/// record with no sheet name).
	/// </summary>
	internal class WorksheetReferenceToWorkbook : WorksheetReferenceSingle
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="workbook">Referenced workbook</param>
		public WorksheetReferenceToWorkbook( WorkbookReferenceBase workbook )
			: base( workbook )
		{
		}

		/// <summary>
		/// Resolves through the given workbook reference, passing on the fixed index -2 from
		/// FirstWorksheetIndex. The result depends only on how that workbook maps the index, not on
		/// any sheet held here.
		/// </summary>
		internal override WorksheetReference Connect( WorkbookReferenceBase workbookReference )
		{
			return workbookReference.GetWorksheetReference( this.FirstWorksheetIndex );
		}

		/// <summary>
		/// Implements <see cref="WorksheetReferenceSingle.FirstWorksheetIndex"/>.
		/// </summary>
		public override int FirstWorksheetIndex
		{
			// Always -2 rather than a real sheet position, because this reference names no sheet.
			get { return EXTERNSHEETRecord.WorkbookLevelReferenceIndex; }
		}

		/// <summary>
		/// Implements <see cref="WorksheetReferenceSingle.GetCalcReference(WorksheetCellAddress)"/>.
		/// </summary>
		public override IExcelCalcReference GetCalcReference( WorksheetCellAddress cellAddress )
		{
			// No single sheet is referenced, so this and the other cell, region and multi-sheet
			// lookups below always return the reference error instead of a calc reference.
			return ExcelReferenceError.Instance;
		}

		/// <summary>
		/// Implements <see cref="WorksheetReferenceSingle.GetCalcReference(WorksheetRegionAddress)"/>.
		/// </summary>
		public override IExcelCalcReference GetCalcReference( WorksheetRegionAddress regionAddress )
		{
			return ExcelReferenceError.Instance;
		}

		/// <summary>
		/// Implements <see cref="WorksheetReferenceSingle.GetMultiSheetCalcReference(WorksheetReference, WorksheetCellAddress)"/>.
		/// </summary>
		public override IExcelCalcReference GetMultiSheetCalcReference( WorksheetReference lastSheetReference, WorksheetCellAddress cellAddress )
		{
			return ExcelReferenceError.Instance;
		}

		/// <summary>
		/// Implements <see cref="WorksheetReferenceSingle.GetMultiSheetCalcReference(WorksheetReference, WorksheetRegionAddress)"/>.
		/// </summary>
		public override IExcelCalcReference GetMultiSheetCalcReference( WorksheetReference lastSheetReference, WorksheetRegionAddress regionAddress )
		{
			return ExcelReferenceError.Instance;
		}

		/// <summary>
		/// Implements <see cref="WorksheetReferenceSingle.GetNamedReference"/>.
		/// </summary>
		public override NamedReferenceBase GetNamedReference( string name )
		{
			// Names are looked up only in the workbook scope. This matches what
			// NamedReferenceScope reports.
			return this.WorkbookReference.GetNamedReference( name, this.WorkbookReference.WorkbookScope, true );
		}

		/// <summary>
		/// Implements <see cref="WorksheetReferenceSingle.IsConnected"/>.
		/// </summary>
		public override bool IsConnected
		{
			get { return this.WorkbookReference.IsConnected; }
		}

		/// <summary>
		/// Implements <see cref="WorksheetReferenceSingle.IsExternal"/>.
		/// </summary>
		public override bool IsExternal
		{
			get { return this.WorkbookReference.IsExternal; }
		}

		/// <summary>
		/// Implements <see cref="WorksheetReferenceSingle.Name"/>
		/// </summary>
		public override string Name
		{
			// Always null, because the reference carries no sheet name.
			get { return null; }
		}

		/// <summary>
		/// Implements <see cref="WorksheetReferenceSingle.NamedReferenceScope"/>
		/// </summary>
		public override object NamedReferenceScope
		{
			get { return this.WorkbookReference.WorkbookScope; }
		}
	}
}
