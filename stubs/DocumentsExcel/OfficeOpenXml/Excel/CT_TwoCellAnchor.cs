// Stand-in for the xdr:twoCellAnchor element of the spreadsheet drawing model of the XLSX part framework: it only keeps the values it is
// given; no XML is read into it or written from it here.
namespace Infragistics.Documents.OfficeOpenXml.Excel
{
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
