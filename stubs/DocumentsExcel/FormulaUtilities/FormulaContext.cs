// Stand-in for the context the formula parser and evaluator work in; it only keeps what it is given.
namespace Infragistics.Documents.Excel.FormulaUtilities
{
	internal class FormulaContext
	{
		public FormulaContext(Workbook workbook, Formula formula)
		{
			this.Workbook = workbook;
			this.Formula = formula;
			this.OwningCellAddress = WorksheetCellAddress.InvalidReference;
		}

		public FormulaContext(Workbook workbook, Worksheet worksheet, WorksheetRow owningCellRow, short owningCellColumnIndex, Formula formula)
			: this(workbook, formula)
		{
			this.Worksheet = worksheet;
			if (owningCellRow != null)
				this.OwningCellAddress = new WorksheetCellAddress(owningCellRow.Index, owningCellColumnIndex);
		}

		public Formula Formula { get; private set; }
		public WorksheetCellAddress OwningCellAddress { get; private set; }
		public Workbook Workbook { get; private set; }
		public Worksheet Worksheet { get; private set; }
	}
}
