// Stand-in for the reference formulas make to their own workbook; it keeps worksheet and named references but resolves none.
namespace Infragistics.Documents.Excel
{
	internal class CurrentWorkbookReference : WorkbookReferenceBase
	{
		private readonly Workbook _workbook;

		public CurrentWorkbookReference(Workbook workbook)
			: base(null)
		{
			_workbook = workbook;
		}

		public override bool IsExternal { get { return false; } }

		public WorksheetReferenceSingle GetWorksheetReference(string worksheetName)
		{
			for (int i = 0; i < _workbook.Worksheets.Count; i++)
			{
				if (string.Equals(_workbook.Worksheets[i].Name, worksheetName, System.StringComparison.OrdinalIgnoreCase))
					return this.GetWorksheetReference(i);
			}

			return this.GetWorksheetReference(-1);
		}

		protected override NamedReferenceBase CreateNamedReference(string name, object scope)
		{
			return new NamedReference(_workbook, name, scope);
		}

		protected override WorksheetReferenceSingle CreateWorksheetReference(int worksheetIndex)
		{
			string name = 0 <= worksheetIndex && worksheetIndex < _workbook.Worksheets.Count ? _workbook.Worksheets[worksheetIndex].Name : null;
			return new WorksheetReferenceSingle(this, worksheetIndex, name);
		}
	}
}
