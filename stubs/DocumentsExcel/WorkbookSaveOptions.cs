// Stand-in for the options of saving a workbook: it holds no options, and its filter saves every worksheet.
namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Options for saving a workbook.
	/// </summary>
	public class WorkbookSaveOptions
	{
		internal static WorkbookSaveFilter GetFilter( WorkbookSaveOptions saveOptions )
		{
			return new WorkbookSaveFilter();
		}
	}
}
