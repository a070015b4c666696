// Stand-in for the sorting part of the library: the base of the conditions a table column can be sorted by; it keeps
// no settings and sorts nothing.
namespace Infragistics.Documents.Excel.Sorting
{
	public abstract class SortCondition
	{
		internal SortCondition()
		{
		}
	}
}
