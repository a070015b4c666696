// Stand-in for the visitor of the choices it names of the DrawingML model of the XLSX part framework; no XML is read into it or written
// from it here.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal interface IGraphicalObjectContentVisitor<TArg, TResult>
	{
		TResult VisitAlternateGraphicalObjectContent(AlternateGraphicalObjectContent value, TArg argument);
		TResult VisitCT_Connector(CT_Connector value, TArg argument);
		TResult VisitCT_GraphicalObjectFrame(CT_GraphicalObjectFrame value, TArg argument);
		TResult VisitCT_GroupShape(CT_GroupShape value, TArg argument);
		TResult VisitCT_Picture(CT_Picture value, TArg argument);
		TResult VisitCT_Shape(CT_Shape value, TArg argument);
	}
}
