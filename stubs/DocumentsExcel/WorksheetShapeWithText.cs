// Stand-in for shapes holding text: the shape keeps its formatted text; the text is not laid out or measured.
namespace Infragistics.Documents.Excel
{
	public abstract class WorksheetShapeWithText : WorksheetShape, IWorkbookFontDefaultsResolver
	{
		internal WorksheetShapeWithText() { }

		internal WorksheetShapeWithText(bool initializeDefaults) : base(initializeDefaults) { }

		public FormattedText Text { get; set; }

		internal override TResult Accept<TArg, TResult>(IWorksheetShapeVisitor<TArg, TResult> visitor, TArg argument = default(TArg))
		{
			return visitor.VisitWorksheetShapeWithText(this, argument);
		}
	}
}
