// Stand-in for the sorting part of the library: the visitor over the colour sort condition kinds.
namespace Infragistics.Documents.Excel.Sorting
{
	internal interface IColorSortConditionVisitor<TArg, TResult>
	{
		TResult VisitFillSortCondition(FillSortCondition value, TArg argument);
		TResult VisitFontColorSortCondition(FontColorSortCondition value, TArg argument);
	}
}
