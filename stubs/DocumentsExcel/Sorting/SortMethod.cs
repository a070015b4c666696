// Stand-in for the sorting part of the library (sort settings and conditions): the kinds of text ordering a sort
// can use; nothing sorts any cell.
namespace Infragistics.Documents.Excel.Sorting
{
	public enum SortMethod
	{
		Default,
		Stroke,
	}
}
