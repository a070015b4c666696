// Stand-in for the DrawingML custGeom element of the XLSX part framework: it only keeps the values it is given; no XML
// is read into it or written from it here.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal class CT_CustomGeometry2D : IEG_Geometry
	{
		public TResult Accept<TArg, TResult>(IEG_GeometryVisitor<TArg, TResult> visitor, TArg argument)
		{
			return visitor.VisitCT_CustomGeometry2D(this, argument);
		}
	}
}
