// Stand-in for the DrawingML spPr element of the XLSX part framework: it only keeps the values it is given; no XML
// is read into it or written from it here.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal class CT_ShapeProperties
	{
		public CT_Transform2D Xfrm { get; set; }
		public IEG_Geometry Geom { get; set; }
		public IEG_FillProperties Fill { get; set; }
		public CT_LineProperties Ln { get; set; }
	}
}
