// Stand-in for the workbook's VBA project of macro-enabled .xlsx workbooks: it only keeps the project data it is given.
namespace Infragistics.Documents.Excel
{
	public partial class Workbook
	{
		internal byte[] VBAData2007 { get; set; }
	}
}
