// Stand-in for shapes of a kind the library does not model: the shape keeps the types it was loaded with and is
// otherwise a plain shape.
using Infragistics.Documents.OfficeOpenXml.Core;

namespace Infragistics.Documents.Excel
{
	internal class UnknownShape : WorksheetShapeWithText
	{
		private ShapeType? _type2003;
		private ST_ShapeType? _type2007;

		public UnknownShape() { }

		internal override bool HasFillAndOutlineInitially { get { return true; } }
		internal override ShapeType? Type2003 { get { return _type2003; } }
		internal override ST_ShapeType? Type2007 { get { return _type2007; } }

		internal void SetType(ShapeType? type2003, ST_ShapeType? type2007)
		{
			_type2003 = type2003;
			_type2007 = type2007;
		}
	}
}
