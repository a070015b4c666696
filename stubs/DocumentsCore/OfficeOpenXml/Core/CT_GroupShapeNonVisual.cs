// Stand-in for the DrawingML nvGrpSpPr element of the XLSX part framework: it only keeps the values it is given; no XML
// is read into it or written from it here.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal class CT_GroupShapeNonVisual : CT_NonVisualBase
	{
		public CT_NonVisualGroupDrawingShapeProps CNvGrpSpPr { get; set; }
	}
}
