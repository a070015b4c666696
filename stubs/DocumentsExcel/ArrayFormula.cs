// Stand-in for an array formula entered over a region; it keeps its text (see Formula) and the region it is applied to.
namespace Infragistics.Documents.Excel
{
	internal class ArrayFormula : Formula
	{
		public ArrayFormula(byte creationCellReferenceModeEncoded)
			: base(creationCellReferenceModeEncoded, FormulaType.ArrayFormula)
		{
		}

		private ArrayFormula(ArrayFormula formula)
			: base(formula, false)
		{
			this.CellRange = formula.CellRange;
		}

		public WorksheetRegion CellRange { get; internal set; }

		internal override Formula Clone()
		{
			return new ArrayFormula(this);
		}
	}
}
