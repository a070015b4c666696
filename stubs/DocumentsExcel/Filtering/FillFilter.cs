// Stand-in for the filtering part of the library: a filter by cell fill only keeps its fill; it filters nothing.
namespace Infragistics.Documents.Excel.Filtering
{
	public sealed class FillFilter : IColorFilter
	{
		internal FillFilter(CellFill fill)
		{
			this.Fill = fill;
		}

		public CellFill Fill { get; private set; }

		TResult IColorFilter.Accept<TArg, TResult>(IColorFilterVisitor<TArg, TResult> visitor, TArg argument)
		{
			return visitor.VisitFillFilter(this, argument);
		}
	}
}
