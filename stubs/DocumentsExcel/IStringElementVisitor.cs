// Stand-in for the visitor over kinds of string elements: plain and formatted.
namespace Infragistics.Documents.Excel
{
	internal interface IStringElementVisitor<TArg, TResult>
	{
		TResult VisitFormattedStringElement(FormattedStringElement value, TArg argument);
		TResult VisitStringElement(StringElement value, TArg argument);
	}
}
