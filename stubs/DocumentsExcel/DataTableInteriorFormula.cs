// Stand-in for the formula of one interior cell of a what-if data table; it only keeps the data table it is given.
namespace Infragistics.Documents.Excel
{
	internal class DataTableInteriorFormula : SingleTargetFormula
	{
		public DataTableInteriorFormula(WorksheetDataTable dataTable)
			: base(dataTable)
		{
			this.DataTable = dataTable;
		}

		public WorksheetDataTable DataTable { get; private set; }
	}
}
