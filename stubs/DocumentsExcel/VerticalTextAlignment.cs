// Stand-in for the vertical alignments of a shape's text: only the names, no layout uses them.
namespace Infragistics.Documents.Excel
{
	public enum VerticalTextAlignment
	{
		Top,
		Center,
		Bottom,
	}
}
