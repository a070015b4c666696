// Stand-in for the DrawingML style element of a shape of the XLSX part framework: it only keeps the values it is given; no XML
// is read into it or written from it here.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal class CT_ShapeStyle
	{
		public CT_StyleMatrixReference LnRef { get; set; }
		public CT_StyleMatrixReference FillRef { get; set; }
		public CT_StyleMatrixReference EffectRef { get; set; }
		public CT_FontReference FontRef { get; set; }
	}
}
