// Stand-in for the visitor of the anchor choices of the spreadsheet drawing model of the XLSX part framework: it only keeps the values it is
// given; no XML is read into it or written from it here.
namespace Infragistics.Documents.OfficeOpenXml.Excel
{
	internal interface IEG_AnchorVisitor<TArg, TResult>
	{
		TResult VisitCT_AbsoluteAnchor(CT_AbsoluteAnchor value, TArg argument);
		TResult VisitCT_OneCellAnchor(CT_OneCellAnchor value, TArg argument);
		TResult VisitCT_TwoCellAnchor(CT_TwoCellAnchor value, TArg argument);
	}
}
