namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	/// <summary>
	/// The part manager of the workbook part of a workbook package (.xlsx).
	/// </summary>
	internal sealed class ObjectModelWorkbookPartManager : ObjectModelWorkbookPartManagerBase
	{
		public static readonly ObjectModelWorkbookPartManager Instance = new ObjectModelWorkbookPartManager();

		private ObjectModelWorkbookPartManager()
		{
		}
	}
}
