// Stand-in for shape groups: a group keeps its child shapes; it neither moves nor resizes them with itself, and
// OnLoadComplete changes nothing.
namespace Infragistics.Documents.Excel
{
	public class WorksheetShapeGroup : WorksheetShape
	{
		private readonly WorksheetShapeCollection _shapes = new WorksheetShapeCollection();

		public WorksheetShapeGroup() { }

		internal WorksheetShapeGroup(bool initializeDefaults) : base(initializeDefaults) { }

		public WorksheetShapeCollection Shapes { get { return _shapes; } }

		internal void OnLoadComplete() { }

		internal override bool HasFillAndOutlineInitially { get { return false; } }
		internal override ShapeType? Type2003 { get { return null; } }
		internal override OfficeOpenXml.Core.ST_ShapeType? Type2007 { get { return null; } }

		internal override TResult Accept<TArg, TResult>(IWorksheetShapeVisitor<TArg, TResult> visitor, TArg argument = default(TArg))
		{
			return visitor.VisitWorksheetShapeGroup(this, argument);
		}
	}
}
