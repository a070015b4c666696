// Stand-in for the filtering part of the library: a filter by font colour only keeps its colour; it filters nothing.
namespace Infragistics.Documents.Excel.Filtering
{
	public sealed class FontColorFilter : IColorFilter
	{
		internal FontColorFilter(WorkbookColorInfo fontColorInfo)
		{
			this.FontColorInfo = fontColorInfo;
		}

		public WorkbookColorInfo FontColorInfo { get; private set; }

		TResult IColorFilter.Accept<TArg, TResult>(IColorFilterVisitor<TArg, TResult> visitor, TArg argument)
		{
			return visitor.VisitFontColorFilter(this, argument);
		}
	}
}
