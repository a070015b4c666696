// Stand-in for the base of the shape visitors: every visit returns the default result unless a visitor overrides it.
namespace Infragistics.Documents.Excel
{
	internal abstract class WorksheetShapeVisitor<TArg, TResult> : IWorksheetShapeVisitor<TArg, TResult>
	{
		public virtual TResult VisitWorksheetCellComment(WorksheetCellComment value, TArg argument) { return default(TResult); }
		public virtual TResult VisitWorksheetChart(WorksheetChart value, TArg argument) { return default(TResult); }
		public virtual TResult VisitWorksheetImage(WorksheetImage value, TArg argument) { return default(TResult); }
		public virtual TResult VisitWorksheetShapeGroup(WorksheetShapeGroup value, TArg argument) { return default(TResult); }
		public virtual TResult VisitWorksheetShapeWithText(WorksheetShapeWithText value, TArg argument) { return default(TResult); }
	}
}
