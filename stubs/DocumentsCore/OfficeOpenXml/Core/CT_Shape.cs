// Stand-in for the DrawingML sp element of the XLSX part framework: it only keeps the values it is given; no XML
// is read into it or written from it here.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal class CT_Shape : IGraphicalObjectContent
	{
		public string Macro { get; set; }
		public bool FPublished { get; set; }
		public string Textlink { get; set; }
		public bool FLocksText { get; set; }
		public CT_ShapeNonVisual NvSpPr { get; set; }
		public CT_ShapeProperties SpPr { get; set; }
		public CT_ShapeStyle Style { get; set; }
		public CT_TextBody TxBody { get; set; }

		public TResult Accept<TArg, TResult>(IGraphicalObjectContentVisitor<TArg, TResult> visitor, TArg argument)
		{
			return visitor.VisitCT_Shape(this, argument);
		}
	}
}
