namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// xdr:pic, a picture: its identity, the image it shows (blipFill) and its shape properties.
	/// </summary>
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
