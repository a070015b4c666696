// Stand-in for the DrawingML fontRef element of the XLSX part framework: it only keeps the values it is given; no XML
// is read into it or written from it here.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal class CT_FontReference
	{
		public ST_FontCollectionIndex Idx { get; set; }
		public EG_ColorChoice Color { get; set; }
	}
}
