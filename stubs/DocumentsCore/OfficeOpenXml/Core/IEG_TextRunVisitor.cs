// Stand-in for the visitor of the text run choices of the DrawingML model of the XLSX part framework; no XML is read into it or written
// from it here.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal interface IEG_TextRunVisitor<TArg, TResult>
	{
		TResult VisitCT_RegularTextRun(CT_RegularTextRun value, TArg argument);
	}
}
