namespace Infragistics.Documents.OfficeOpenXml.Excel
{
	/// <summary>
	/// xdr:twoCellAnchor: an object whose corners are tied to two cells; EditAs tells how it follows them.
	/// </summary>
	internal class CT_TwoCellAnchor : EG_Anchor
	{
		public ST_EditAs? EditAs { get; set; }
		public CT_Marker From { get; set; }
		public CT_Marker To { get; set; }

		public override TResult Accept<TArg, TResult>(IEG_AnchorVisitor<TArg, TResult> visitor, TArg argument)
		{
			return visitor.VisitCT_TwoCellAnchor(this, argument);
		}
	}
}
