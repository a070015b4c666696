// Stand-in for the horizontal alignments of a shape's paragraph: only the names, no layout uses them.
namespace Infragistics.Documents.Excel
{
	public enum HorizontalTextAlignment
	{
		Left,
		Center,
		Right,
		Justified,
		Distributed,
	}
}
