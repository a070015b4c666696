// Stand-in for the choice of anchors (xdr:absoluteAnchor, oneCellAnchor, twoCellAnchor) of the spreadsheet drawing model of the XLSX part framework: it only keeps the values it is
// given; no XML is read into it or written from it here.
namespace Infragistics.Documents.OfficeOpenXml.Excel
{
	internal abstract class EG_Anchor
	{
		public CT_AnchorClientData ClientData { get; set; }

		public abstract TResult Accept<TArg, TResult>(IEG_AnchorVisitor<TArg, TResult> visitor, TArg argument);
	}
}
