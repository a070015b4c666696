// Stand-in for the formula object of the library (parsing, postfix tokens, shared and array formula sharing, reference
// connection): Parse keeps the text it is given, which ToString gives back, but no tokens, so a formula has nothing to
// evaluate; ApplyTo puts a formula in one cell as its value but in no other cells (an array formula only keeps its region,
// a shared formula is not copied, but keeps the cell it was made for) and references are never connected.
using System.Collections.Generic;
using System.Globalization;
using Infragistics.Documents.Excel.FormulaUtilities;
using Infragistics.Documents.Excel.FormulaUtilities.Tokens;

namespace Infragistics.Documents.Excel
{
	public abstract partial class Formula
	{
		private readonly FormulaType _type;
		private FormulaToken[] _postfixTokenList = new FormulaToken[0];
		private string _text;

		internal Formula(byte creationCellReferenceModeEncoded, FormulaType type)
		{
			_type = type;
		}

		internal Formula(ArrayFormula arrayFormula)
			: this(arrayFormula, false)
		{
		}

		internal Formula(WorksheetDataTable dataTable)
			: this(0, FormulaType.Formula)
		{
		}

		internal Formula(Formula formula, bool forceCloneTokenArray)
			: this(0, formula._type)
		{
			_text = formula._text;
			_postfixTokenList = forceCloneTokenArray ? (FormulaToken[])formula._postfixTokenList.Clone() : formula._postfixTokenList;
		}

		internal abstract Formula Clone();

		internal virtual WorkbookFormat CurrentFormat { get { return WorkbookFormat.Excel2007; } }
		internal Formula FormulaOwningTokensToEvaluate { get { return this; } }
		internal bool IsArrayInteriorFormula { get { return this is ArrayInteriorFormula; } }
		internal bool IsConnected { get { return true; } }
		internal bool IsDataTableInteriorFormula { get { return this is DataTableInteriorFormula; } }
		internal bool IsDirtyOnLoad { get; set; }
		internal bool IsReferenceFormula { get { return false; } }
		internal bool IsSharedFormula { get { return _type == FormulaType.SharedFormula; } }
		internal virtual short OwningCellColumnIndex { get { return -1; } }
		internal virtual WorksheetRow OwningCellRow { get { return null; } }
		internal FormulaToken[] PostfixTokenList { get { return _postfixTokenList; } }
		internal bool RecalculateAlways { get { return false; } }
		internal WorksheetCellAddress SharedFormulaOrigin { get; private set; }
		internal FormulaType Type { get { return _type; } }
		internal virtual Worksheet Worksheet { get { return null; } }

		internal static Formula Parse(string value, CellReferenceMode cellReferenceMode, FormulaType type, WorkbookFormat format, CultureInfo culture, List<WorkbookReferenceBase> externalReferences)
		{
			Formula formula = type == FormulaType.ArrayFormula ? (Formula)new ArrayFormula(0) : new SingleTargetFormula(0, type);
			formula._text = value;
			return formula;
		}

		internal static Formula Parse(string value, FormulaType type, FormulaContext context, List<WorkbookReferenceBase> externalReferences)
		{
			return Parse(value, CellReferenceMode.A1, type, WorkbookFormat.Excel2007, CultureInfo.InvariantCulture, externalReferences);
		}

		internal static bool TryParse(string value, CellReferenceMode cellReferenceMode, WorkbookFormat format, CultureInfo culture, out Formula formula)
		{
			formula = string.IsNullOrEmpty(value) ? null : Parse(value, cellReferenceMode, FormulaType.Formula, format, culture, null);
			return formula != null;
		}

		internal void ApplyTo(WorksheetRegion region)
		{
			ArrayFormula arrayFormula = this as ArrayFormula;
			if (arrayFormula != null)
				arrayFormula.CellRange = region;
		}

		internal void ApplyTo(WorksheetRow row, short columnIndex)
		{
			row.SetCellValue(columnIndex, this);
		}
		internal void ApplyTo(WorksheetRow sourceRow, short sourceColumnIndex, WorksheetRow targetRow, short targetColumnIndex) { }
		internal void DisconnectReferences() { }
		internal void ReconnectReferences(FormulaContext context) { }
		internal void ReconnectReferences(Workbook workbook) { }
		internal virtual void RefreshInCalcNetwork() { }

		internal Formula ToSharedFormula(int rowIndex, short columnIndex, WorkbookFormat format)
		{
			Formula formula = new SingleTargetFormula(0, FormulaType.SharedFormula);
			formula._text = _text;
			formula.SharedFormulaOrigin = new WorksheetCellAddress(rowIndex, columnIndex);
			return formula;
		}

		/// <summary>
		/// Returns the text of the formula.
		/// </summary>
		public override string ToString()
		{
			return _text ?? string.Empty;
		}

		internal void VerifyTokenReferences() { }
	}
}
