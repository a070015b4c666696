// Stand-in for the shapes the library draws itself: no predefined shape kind exists here, so every preset geometry
// is loaded as an unknown shape.
namespace Infragistics.Documents.Excel.PredefinedShapes
{
	public enum PredefinedShapeType
	{
	}
}
