/*
 * Each anchor's Accept calls the single Visit method for its own concrete type, passing the
 * caller's argument through and returning the visitor's result.
 */
namespace Infragistics.Documents.OfficeOpenXml.Excel
{
	/// <summary>
	/// Visits the kinds of anchor.
	/// </summary>
	internal interface IEG_AnchorVisitor<TArg, TResult>
	{
		TResult VisitCT_AbsoluteAnchor(CT_AbsoluteAnchor value, TArg argument);
		TResult VisitCT_OneCellAnchor(CT_OneCellAnchor value, TArg argument);
		TResult VisitCT_TwoCellAnchor(CT_TwoCellAnchor value, TArg argument);
	}
}
