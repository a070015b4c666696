// Stand-in for cell comments: a comment keeps its author and formatted text and is placed like any shape; it is not
// shown, sized to its text or moved with its cell.
namespace Infragistics.Documents.Excel
{
	public class WorksheetCellComment : WorksheetShape, IWorkbookFontDefaultsResolver
	{
		public WorksheetCellComment() { }

		public string Author { get; set; }

		public FormattedString Text { get; set; }

		internal override bool HasFillAndOutlineInitially { get { return false; } }
		internal override ShapeType? Type2003 { get { return null; } }
		internal override OfficeOpenXml.Core.ST_ShapeType? Type2007 { get { return null; } }

		internal override TResult Accept<TArg, TResult>(IWorksheetShapeVisitor<TArg, TResult> visitor, TArg argument = default(TArg))
		{
			return visitor.VisitWorksheetCellComment(this, argument);
		}
	}
}
