// Stand-in for the filter data of a table column in the BIFF8 table feature records: it holds nothing, since tables
// are neither read nor written there.
namespace Infragistics.Documents.Excel.Serialization.BIFF8
{
	internal class TableColumnFilterData
	{
	}
}
