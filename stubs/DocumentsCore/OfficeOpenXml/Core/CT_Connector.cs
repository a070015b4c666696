// Stand-in for the DrawingML cxnSp element of the XLSX part framework: it only keeps the values it is given; no XML
// is read into it or written from it here.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal class CT_Connector : IGraphicalObjectContent
	{
		public string Macro { get; set; }
		public bool FPublished { get; set; }
		public CT_ConnectorNonVisual NvCxnSpPr { get; set; }
		public CT_ShapeProperties SpPr { get; set; }
		public CT_ShapeStyle Style { get; set; }

		public TResult Accept<TArg, TResult>(IGraphicalObjectContentVisitor<TArg, TResult> visitor, TArg argument)
		{
			return visitor.VisitCT_Connector(this, argument);
		}
	}
}
