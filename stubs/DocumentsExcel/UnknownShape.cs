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

		// Stands in for a shape of another kind; it takes nothing from that shape.
		public UnknownShape(WorksheetShape shape) { }

		// The control part and legacy drawing data of the shape, kept for the .xlsx round trip.
		internal Infragistics.Documents.Core.RoundTripControlData ControlData2007 { get; set; }
		internal Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.LegacyShapeData ShapeData2007 { get; set; }

		// Whether the shape holds an embedded OLE object; none is recognised here.
		internal bool IsOleShape { get { return false; } }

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
