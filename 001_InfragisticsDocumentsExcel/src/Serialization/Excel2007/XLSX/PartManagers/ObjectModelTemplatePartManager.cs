namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	/// <summary>
	/// The part manager of the workbook part of a template package (.xltx).
	/// </summary>
	internal sealed class ObjectModelTemplatePartManager : ObjectModelWorkbookPartManagerBase
	{
		public static readonly ObjectModelTemplatePartManager Instance = new ObjectModelTemplatePartManager();

		private ObjectModelTemplatePartManager()
		{
		}

		public override string ContentType { get { return "application/vnd.openxmlformats-officedocument.spreadsheetml.template.main+xml"; } }
	}
}
