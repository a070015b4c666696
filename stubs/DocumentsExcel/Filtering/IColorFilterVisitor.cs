// Stand-in for the filtering part of the library: the visitor over the colour filter kinds.
namespace Infragistics.Documents.Excel.Filtering
{
	internal interface IColorFilterVisitor<TArg, TResult>
	{
		TResult VisitFillFilter(FillFilter value, TArg argument);
		TResult VisitFontColorFilter(FontColorFilter value, TArg argument);
	}
}
