// Stand-in for the xdr:oneCellAnchor element of the spreadsheet drawing model of the XLSX part framework: it only keeps the values it is
// given; no XML is read into it or written from it here.
using Infragistics.Documents.OfficeOpenXml.Core;

namespace Infragistics.Documents.OfficeOpenXml.Excel
{
	internal class CT_OneCellAnchor : EG_Anchor
	{
		public CT_Marker From { get; set; }
		public CT_PositiveSize2D Ext { get; set; }

		public override TResult Accept<TArg, TResult>(IEG_AnchorVisitor<TArg, TResult> visitor, TArg argument)
		{
			return visitor.VisitCT_OneCellAnchor(this, argument);
		}
	}
}
