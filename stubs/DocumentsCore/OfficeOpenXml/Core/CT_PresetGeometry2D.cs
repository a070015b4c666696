// Stand-in for the DrawingML prstGeom element of the XLSX part framework: it only keeps the values it is given; no XML
// is read into it or written from it here.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal class CT_PresetGeometry2D : IEG_Geometry
	{
		public ST_ShapeType Prst { get; set; }
		public CT_GeomGuideList AvLst { get; set; }

		public TResult Accept<TArg, TResult>(IEG_GeometryVisitor<TArg, TResult> visitor, TArg argument)
		{
			return visitor.VisitCT_PresetGeometry2D(this, argument);
		}
	}
}
