/*
 * Declares a visitor with one method for each listed kind of worksheet shape; each method takes
 * the shape and a caller-supplied argument and returns a result of the caller's chosen type.
 */
namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Visits the kinds of worksheet shapes.
	/// </summary>
	internal interface IWorksheetShapeVisitor<TArg, TResult>
	{
		TResult VisitWorksheetCellComment(WorksheetCellComment shape, TArg argument);
		TResult VisitWorksheetChart(WorksheetChart shape, TArg argument);
		TResult VisitWorksheetImage(WorksheetImage shape, TArg argument);
		TResult VisitWorksheetShapeGroup(WorksheetShapeGroup shape, TArg argument);
		TResult VisitWorksheetShapeWithText(WorksheetShapeWithText shape, TArg argument);
	}
}
