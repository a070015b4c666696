// Stand-in for the calc network and formula members of Workbook: the workbook keeps no network of formulas, so adding or
// removing a formula records nothing, EnsureCalculated and Recalculate calculate nothing, IterateFormulas visits the cell formulas of the
// worksheets and the formulas of the named references it is given; the named and workbook references only keep what they are given.
using System;
using System.Collections.Generic;
using Infragistics.Documents.Excel.CalcEngine;
using Infragistics.Documents.Excel.FormulaUtilities.CalcEngine;

namespace Infragistics.Documents.Excel
{
	public partial class Workbook
	{
		private ExcelCalcEngine _calcEngine;
		private CalculationMode _calculationMode = CalculationMode.Automatic;
		private CurrentWorkbookReference _currentWorkbookReference;
		private readonly List<WorkbookReferenceBase> _workbookReferences = new List<WorkbookReferenceBase>();
		private readonly List<NamedReference> _namedReferences = new List<NamedReference>();
		private readonly List<NamedReference> _hiddenNamedReferences = new List<NamedReference>();

		internal bool AreCalculationsSuspended
		{
			get { return false; }
		}

		internal ExcelCalcEngine CalcEngine
		{
			get
			{
				if (_calcEngine == null)
					_calcEngine = new ExcelCalcEngine(this);

				return _calcEngine;
			}
		}

		public CalculationMode CalculationMode
		{
			get { return _calculationMode; }
			set { _calculationMode = value; }
		}

		internal CurrentWorkbookReference CurrentWorkbookReference
		{
			get
			{
				if (_currentWorkbookReference == null)
					_currentWorkbookReference = new CurrentWorkbookReference(this);

				return _currentWorkbookReference;
			}
		}

		/// <summary>
		/// Gets or sets whether formulas are recalculated before saving when calculations are manual.
		/// </summary>
		public bool RecalculateBeforeSave { get; set; }

		internal bool HasHiddenNamedReferences { get { return _hiddenNamedReferences.Count > 0; } }
		internal bool HasNamedReferences { get { return _namedReferences.Count > 0; } }
		internal List<NamedReference> HiddenNamedReferences { get { return _hiddenNamedReferences; } }
		internal List<NamedReference> NamedReferences { get { return _namedReferences; } }

		internal void AddFormula(SingleTargetFormula formula) { }
		internal void EnsureCalculated(CellCalcReference reference) { }
		internal void RemoveFormula(SingleTargetFormula formula) { }

		/// <summary>
		/// Recalculates the formulas of the workbook (none are in a network here, so nothing changes).
		/// </summary>
		public void Recalculate() { }

		internal WorkbookReferenceBase GetWorkbookReference(string fileName)
		{
			foreach (WorkbookReferenceBase reference in _workbookReferences)
			{
				if (reference is ExternalWorkbookReference && string.Equals(reference.FileName, fileName, StringComparison.OrdinalIgnoreCase))
					return reference;
			}

			ExternalWorkbookReference created = new ExternalWorkbookReference(fileName, this);
			_workbookReferences.Add(created);
			return created;
		}

		internal OleLinkWorkbookReference GetWorkbookReference(string progId, Uri objectLink)
		{
			foreach (WorkbookReferenceBase reference in _workbookReferences)
			{
				OleLinkWorkbookReference oleLink = reference as OleLinkWorkbookReference;
				if (oleLink != null && oleLink.ProgId == progId && Equals(oleLink.ObjectLink, objectLink))
					return oleLink;
			}

			OleLinkWorkbookReference created = new OleLinkWorkbookReference(progId, objectLink);
			_workbookReferences.Add(created);
			return created;
		}

		internal void IterateFormulas(Action<Worksheet, Formula> action, IEnumerable<NamedReferenceBase> namedReferences = null, IEnumerable<Worksheet> worksheets = null)
		{
			foreach (Worksheet worksheet in worksheets ?? this.Worksheets)
			{
				foreach (WorksheetRow row in worksheet.Rows)
				{
					foreach (object value in row.GetCellValues())
					{
						Formula formula = value as Formula;
						if (formula != null)
							action(worksheet, formula);
					}
				}
			}

			if (namedReferences == null)
				return;

			foreach (NamedReferenceBase namedReference in namedReferences)
			{
				if (namedReference.FormulaInternal != null)
					action(namedReference.Scope as Worksheet, namedReference.FormulaInternal);
			}
		}
	}
}
