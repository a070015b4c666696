// Stand-in for the DrawingML xfrm element of the XLSX part framework: it only keeps the values it is given; no XML
// is read into it or written from it here.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal class CT_Transform2D
	{
		public ST_Angle Rotation { get; set; }
		public bool HorizontalFlip { get; set; }
		public bool VerticalFlip { get; set; }
	}
}
