// Stand-in for the rectangle shape: a plain shape with text; it draws nothing.
using Infragistics.Documents.OfficeOpenXml.Core;

namespace Infragistics.Documents.Excel.PredefinedShapes
{
	public class RectangleShape : WorksheetShapeWithText
	{
		public RectangleShape() { }

		internal override bool HasFillAndOutlineInitially { get { return true; } }
		internal override ShapeType? Type2003 { get { return null; } }
		internal override ST_ShapeType? Type2007 { get { return ST_ShapeType.rect; } }
	}
}
