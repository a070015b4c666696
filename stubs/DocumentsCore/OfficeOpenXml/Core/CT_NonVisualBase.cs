// Stand-in for the DrawingML non-visual properties base (the cNvPr element shared by the nv*Pr elements) of the XLSX part framework: it only keeps the values it is given; no XML
// is read into it or written from it here.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal abstract class CT_NonVisualBase
	{
		public CT_NonVisualDrawingProps CNvPr { get; set; }
	}
}
