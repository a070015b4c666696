// Stand-in for the DrawingML a:pos element (a point in EMUs) of the XLSX part framework: it only keeps the values it is given; no XML
// is read into it or written from it here.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal class CT_Point2D
	{
		public ST_Coordinate X { get; set; }
		public ST_Coordinate Y { get; set; }
	}
}
