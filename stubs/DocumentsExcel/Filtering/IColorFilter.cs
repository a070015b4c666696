// Stand-in for the filtering part of the library (auto filters and their conditions): only the colour filters that the
// save code turns into differential formats exist; nothing filters any row.
namespace Infragistics.Documents.Excel.Filtering
{
	internal interface IColorFilter
	{
		TResult Accept<TArg, TResult>(IColorFilterVisitor<TArg, TResult> visitor, TArg argument);
	}
}
