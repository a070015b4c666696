// Stand-in for the areas of a table style that can have their own format.
namespace Infragistics.Documents.Excel
{
	public enum WorksheetTableStyleArea
	{
		ColumnStripe,
		AlternateColumnStripe,
		RowStripe,
		AlternateRowStripe,
	}
}
