// Stand-in for the sorting part of the library: a sort condition by font colour only keeps its colour.
namespace Infragistics.Documents.Excel.Sorting
{
	public sealed class FontColorSortCondition : SortCondition, IColorSortCondition
	{
		internal FontColorSortCondition(WorkbookColorInfo fontColorInfo)
		{
			this.FontColorInfo = fontColorInfo;
		}

		public WorkbookColorInfo FontColorInfo { get; private set; }

		TResult IColorSortCondition.Accept<TArg, TResult>(IColorSortConditionVisitor<TArg, TResult> visitor, TArg argument)
		{
			return visitor.VisitFontColorSortCondition(this, argument);
		}
	}
}
