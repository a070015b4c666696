// Stand-in for the DrawingML pic element of the XLSX part framework: it only keeps the values it is given; no XML
// is read into it or written from it here.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal class CT_Picture : IGraphicalObjectContent
	{
		public string Macro { get; set; }
		public bool FPublished { get; set; }
		public CT_PictureNonVisual NvPicPr { get; set; }
		public CT_BlipFillProperties BlipFill { get; set; }
		public CT_ShapeProperties SpPr { get; set; }

		public TResult Accept<TArg, TResult>(IGraphicalObjectContentVisitor<TArg, TResult> visitor, TArg argument)
		{
			return visitor.VisitCT_Picture(this, argument);
		}
	}
}
