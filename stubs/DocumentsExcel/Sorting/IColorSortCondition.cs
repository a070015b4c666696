// Stand-in for the sorting part of the library: the sort conditions by colour.
namespace Infragistics.Documents.Excel.Sorting
{
	internal interface IColorSortCondition
	{
		TResult Accept<TArg, TResult>(IColorSortConditionVisitor<TArg, TResult> visitor, TArg argument);
	}
}
