// Stand-in for the DrawingML nvCxnSpPr element of the XLSX part framework: it only keeps the values it is given; no XML
// is read into it or written from it here.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal class CT_ConnectorNonVisual : CT_NonVisualBase
	{
		public CT_NonVisualConnectorProperties CNvCxnSpPr { get; set; }
	}
}
