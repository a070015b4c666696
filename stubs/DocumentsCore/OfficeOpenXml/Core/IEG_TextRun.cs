// Stand-in for the choice of text runs of the DrawingML model of the XLSX part framework; no XML is read into it or written
// from it here.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal interface IEG_TextRun
	{
		TResult Accept<TArg, TResult>(IEG_TextRunVisitor<TArg, TResult> visitor, TArg argument);
	}
}
