// Stand-in for the DrawingML a:ext element (a size in EMUs) of the XLSX part framework: it only keeps the values it is given; no XML
// is read into it or written from it here.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal class CT_PositiveSize2D
	{
		public ST_PositiveCoordinate CX { get; set; }
		public ST_PositiveCoordinate CY { get; set; }
	}
}
