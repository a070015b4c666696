// Stand-in for the shape members the XLSX and XLS serialization reads and writes (names, ids, visibility, flags,
// rotation, round-trip DrawingML content, the OBJ record data): they only keep what they are given. No predefined shape
// kind exists, so CreatePredefinedShape and ConvertShapeType create nothing.
using System.Drawing;
using Infragistics.Documents.Excel.PredefinedShapes;
using Infragistics.Documents.Excel.Serialization.BIFF8;
using Infragistics.Documents.OfficeOpenXml.Core;

namespace Infragistics.Documents.Excel
{
	public abstract partial class WorksheetShape
	{
		public string Name { get; set; }

		public float Rotation { get; set; }

		public bool FlippedHorizontally { get; set; }

		public bool FlippedVertically { get; set; }

		public bool Visible { get; set; } = true;

		internal IGraphicalObjectContent Excel2007GraphicalObjectContent { get; set; }
		internal bool FLocksText { get; set; }
		internal bool FLocksWithSheet { get; set; } = true;
		internal bool FPrintsWithSheet { get; set; } = true;
		internal bool FPublished { get; set; }
		internal string Macro { get; set; }
		internal ShapeObjData Obj { get; private set; }
		internal uint ShapeId { get; set; }
		internal IGraphicalObjectContent Slicer2007GraphicalObjectContent { get; set; }
		internal string SlicerName2007 { get; set; }
		internal string Textlink { get; set; }
		internal bool UseCxnShapePropertiesElement { get; set; }

		internal static ShapeType? ConvertShapeType(ST_ShapeType shapeType)
		{
			return null;
		}

		internal static WorksheetShape CreatePredefinedShape(PredefinedShapeType shapeType, bool initializeDefaults)
		{
			return null;
		}

		internal void PopulateObjRecords()
		{
			if (this.Obj == null)
				this.Obj = new ShapeObjData(new ShapeObjCommonData());
		}

		internal void SetAnchors(Worksheet worksheet, WorksheetCell topLeftCornerCell, PointF topLeftCornerPosition,
			WorksheetCell bottomRightCornerCell, PointF bottomRightCornerPosition)
		{
			this.TopLeftCornerCell = topLeftCornerCell;
			this.TopLeftCornerPosition = topLeftCornerPosition;
			this.BottomRightCornerCell = bottomRightCornerCell;
			this.BottomRightCornerPosition = bottomRightCornerPosition;
		}
	}
}
