// Stand-in for the DrawingML graphicFrame element of the XLSX part framework: it only keeps the values it is given; no XML
// is read into it or written from it here.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal class CT_GraphicalObjectFrame : IGraphicalObjectContent
	{
		public string Macro { get; set; }
		public bool FPublished { get; set; }
		public CT_GraphicalObjectFrameNonVisual NvGraphicFramePr { get; set; }
		public CT_Transform2D Xfrm { get; set; }
		public CT_GraphicalObject Graphic { get; set; }

		public TResult Accept<TArg, TResult>(IGraphicalObjectContentVisitor<TArg, TResult> visitor, TArg argument)
		{
			return visitor.VisitCT_GraphicalObjectFrame(this, argument);
		}
	}
}
