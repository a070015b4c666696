// Stand-in for the DrawingML cNvPr element of the XLSX part framework: it only keeps the values it is given; no XML
// is read into it or written from it here.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal class CT_NonVisualDrawingProps
	{
		public ST_DrawingElementId Id { get; set; }
		public string Name { get; set; }
		public string Descr { get; set; }
		public bool Hidden { get; set; }
	}
}
