// Stand-in for the references formulas make to workbooks (the workbook itself, external workbooks, OLE links); it keeps the
// worksheet and named references asked for by index and name, but resolves no reference to cells.
using System;
using System.Collections.Generic;
using Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords;

namespace Infragistics.Documents.Excel
{
	internal abstract class WorkbookReferenceBase
	{
		private readonly Dictionary<int, WorksheetReferenceSingle> _worksheetReferences = new Dictionary<int, WorksheetReferenceSingle>();
		private readonly List<NamedReferenceBase> _namedReferences = new List<NamedReferenceBase>();

		protected WorkbookReferenceBase(string fileName)
		{
			this.FileName = fileName;
		}

		public string FileName { get; private set; }
		public virtual bool IsConnected { get { return true; } }
		public abstract bool IsExternal { get; }
		public List<NamedReferenceBase> NamedReferences { get { return _namedReferences; } }
		public object WorkbookScope { get { return this; } }

		public void AddNamedReference(NamedReferenceBase namedReference)
		{
			if (!_namedReferences.Contains(namedReference))
				_namedReferences.Add(namedReference);
		}

		public void ClearNamedReferences()
		{
			_namedReferences.Clear();
		}

		public WorksheetReference GetMultiSheetReference(WorksheetReferenceSingle firstWorksheetReference, WorksheetReferenceSingle lastWorksheetReference)
		{
			if (firstWorksheetReference.FirstWorksheetIndex == lastWorksheetReference.FirstWorksheetIndex)
				return firstWorksheetReference;

			return new WorksheetReferenceMulti(firstWorksheetReference, lastWorksheetReference);
		}

		public NamedReferenceBase GetNamedReference(string name, object scope, bool createIfMissing)
		{
			foreach (NamedReferenceBase namedReference in _namedReferences)
			{
				if (Equals(namedReference.Scope ?? this.WorkbookScope, scope ?? this.WorkbookScope)
					&& string.Equals(namedReference.Name, name, StringComparison.OrdinalIgnoreCase))
					return namedReference;
			}

			if (!createIfMissing)
				return null;

			NamedReferenceBase created = this.CreateNamedReference(name, scope);
			_namedReferences.Add(created);
			return created;
		}

		public WorksheetReferenceSingle GetWorksheetReference(int worksheetIndex)
		{
			WorksheetReferenceSingle reference;
			if (!_worksheetReferences.TryGetValue(worksheetIndex, out reference))
			{
				reference = worksheetIndex == EXTERNSHEETRecord.WorkbookLevelReferenceIndex
					? new Serialization.WorksheetReferenceToWorkbook(this)
					: this.CreateWorksheetReference(worksheetIndex);

				_worksheetReferences.Add(worksheetIndex, reference);
			}

			return reference;
		}

		protected abstract NamedReferenceBase CreateNamedReference(string name, object scope);

		protected virtual WorksheetReferenceSingle CreateWorksheetReference(int worksheetIndex)
		{
			return new WorksheetReferenceSingle(this, worksheetIndex, null);
		}
	}
}
