// Stand-in for the sorting part of the library: a sort condition by cell fill only keeps its fill.
namespace Infragistics.Documents.Excel.Sorting
{
	public sealed class FillSortCondition : SortCondition, IColorSortCondition
	{
		internal FillSortCondition(CellFill fill)
		{
			this.Fill = fill;
		}

		public CellFill Fill { get; private set; }

		TResult IColorSortCondition.Accept<TArg, TResult>(IColorSortConditionVisitor<TArg, TResult> visitor, TArg argument)
		{
			return visitor.VisitFillSortCondition(this, argument);
		}
	}
}
