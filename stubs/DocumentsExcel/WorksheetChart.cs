// Stand-in for charts: a chart shape holds no series or axes; only its loaded chart part and the fonts its text uses
// are kept.
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	public class WorksheetChart : WorksheetShape
	{
		internal WorksheetChart() { }

		internal Infragistics.Documents.Core.BinaryData Excel2007RoundTripData { get; set; }

		internal List<FontXInfo> FontXInfos { get; set; }

		internal override bool HasFillAndOutlineInitially { get { return false; } }
		internal override ShapeType? Type2003 { get { return null; } }
		internal override OfficeOpenXml.Core.ST_ShapeType? Type2007 { get { return null; } }

		internal override TResult Accept<TArg, TResult>(IWorksheetShapeVisitor<TArg, TResult> visitor, TArg argument = default(TArg))
		{
			return visitor.VisitWorksheetChart(this, argument);
		}
	}
}
