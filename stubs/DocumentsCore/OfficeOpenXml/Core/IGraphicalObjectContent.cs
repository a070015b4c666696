// Stand-in for the choice of graphical objects (shapes, pictures, groups, frames) of the DrawingML model of the XLSX part framework; no XML is read into it or written
// from it here.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal interface IGraphicalObjectContent
	{
		TResult Accept<TArg, TResult>(IGraphicalObjectContentVisitor<TArg, TResult> visitor, TArg argument);
	}
}
