// Stand-in for the comparison of cell formats that the .xlsx worksheet part makes: two formats are equal only when they
// are the same instance (no property is compared).
namespace Infragistics.Documents.Excel
{
	internal sealed partial class WorksheetCellFormatData
	{
		internal bool EqualsInternal(WorksheetCellFormatData other)
		{
			return object.ReferenceEquals(this, other);
		}
	}
}
