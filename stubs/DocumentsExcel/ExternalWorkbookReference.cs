// Stand-in for a reference to another workbook file; it keeps the file name, sheet names and cached cell values it is given.
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	internal class ExternalWorkbookReference : WorkbookReferenceBase
	{
		private readonly Workbook _workbook;
		private readonly List<string> _worksheetNames = new List<string>();

		public ExternalWorkbookReference(string fileName, Workbook workbook)
			: base(fileName)
		{
			_workbook = workbook;
		}

		public override bool IsExternal { get { return true; } }
		public List<string> WorksheetNames { get { return _worksheetNames; } }

		protected override NamedReferenceBase CreateNamedReference(string name, object scope)
		{
			return new NamedReference(_workbook, name, scope, this);
		}

		protected override WorksheetReferenceSingle CreateWorksheetReference(int worksheetIndex)
		{
			string name = 0 <= worksheetIndex && worksheetIndex < _worksheetNames.Count ? _worksheetNames[worksheetIndex] : null;
			return new WorksheetReferenceExternal(this, worksheetIndex, name);
		}
	}
}
