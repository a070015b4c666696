// Stand-in for the visitor of the choices it names of the DrawingML model of the XLSX part framework; no XML is read into it or written
// from it here.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal interface IEG_GeometryVisitor<TArg, TResult>
	{
		TResult VisitCT_PresetGeometry2D(CT_PresetGeometry2D value, TArg argument);
		TResult VisitCT_CustomGeometry2D(CT_CustomGeometry2D value, TArg argument);
	}
}
