using System;
using System.Collections.Generic;
using Infragistics.Documents.Excel.CalcEngine;
using Infragistics.Documents.Excel.FormulaUtilities.Tokens;

namespace Infragistics.Documents.Excel.FormulaUtilities.CalcEngine
{
	#region CellCalcReferenceBase

	/// <summary>Internal class that represents a generric Excel cell reference.</summary>
	internal abstract class CellCalcReferenceBase : RefBase
	{
		#region Private Members

		private string _cachedElementName;
		protected readonly short _columnIndex;
		private SingleTargetFormula _formula;

		protected readonly WorksheetRow _row;

		#endregion //Private Members

		#region Constructor

		public CellCalcReferenceBase(WorksheetRow row, short columnIndex)
		{
			_row = row;
			_columnIndex = columnIndex;
		}

		#endregion //Constructor

		#region RefBase Overrides

		#region Properties

		/// <summary>Returns true</summary>
		public sealed override bool CanOwnFormula
		{
			get { return true; }
		}

		/// <summary>Returns the column index where the reference is made.</summary>
		/// <remarks>For non cell based references this should return the start column index or -1</remarks>
		public sealed override short ColumnIndex
		{
			get { return _columnIndex; }
		}

		public sealed override object Context { get { return this; } }

		public sealed override string ElementName
		{
			get
			{
				if (_cachedElementName != null)
				{
					// verify the worksheet name is still the same and the ! directly follows - if not, we need to rebuild below
					string worksheetName = this.Worksheet.Name;

					if (worksheetName.Length + 1 < _cachedElementName.Length)
					{
						int i = 0, iWs = 0;

						for(; i < _cachedElementName.Length; i++)
						{
							char ch = _cachedElementName[i];

							if (ch == '\'') // a quote for a worksheet name that needs it while Excel does not - ignore this because the quote may not have been added earlier. if name is different they won't match below
							{
								if (iWs != 0 && iWs != worksheetName.Length)
								{
									_cachedElementName = null;
									break;
								}
							}
							else if (worksheetName.Length <= iWs)
							{
								if (ch != '!')
									_cachedElementName = null;
								break;
							}
							else if (ch != worksheetName[iWs++])
							{
								_cachedElementName = null;
								break;
							}
						}

						if (_cachedElementName != null)
							return _cachedElementName;
					}
				}

				_cachedElementName = _row.GetCellAddressString(_columnIndex, CellReferenceMode.A1, true, false, false);
				return _cachedElementName;
			}
		}

		public sealed override SingleTargetFormula Formula { get { return _formula; } }

		public sealed override IList<WorksheetRegion> GetRegionGroup()
		{
			return new WorksheetRegion[1] { _row.Worksheet.GetCachedRegion(_row.Index, _columnIndex, _row.Index, _columnIndex) };
		}

		public override IExcelCalcReferenceCollectionEx Predecessors
		{
			get
			{
				IExcelCalcReferenceCollectionEx predecessors = _formula;
				if (predecessors == null)
					predecessors = base.Predecessors;

				return predecessors;
			}
		}

		public sealed override WorksheetRow Row { get { return _row; } }

		protected sealed override void SetFormula(SingleTargetFormula formula)
		{
			_formula = formula;
		}

		protected sealed override void SetValue(ExcelCalcValue value)
		{
			if (_formula == null)
				return;

			object resolvedValue = value.GetResolvedValue();
			if (Utilities.IsNullResolved(resolvedValue))
				resolvedValue = 0.0d;
			else if (resolvedValue is HyperlinkResult && !(value.Value is HyperlinkResult) )
				resolvedValue = resolvedValue.ToString();

			_formula.CalculatedValue = new ExcelCalcValue(resolvedValue);
		}

		protected override ExcelCalcValue ValueInternal
		{
			get
			{
				if (_row.Worksheet.Workbook == null)
				{
					return ExcelReferenceError.Instance.Value;
				}

				// If we are using a cell formula, the value is stored in the formula's CalculatedValue.
				if (_formula != null)
					return _formula.CalculatedValue;

				return CalcUtilities.CreateExcelCalcValue(_row.GetCellValueInternal(_columnIndex));
			}
		}

		public sealed override Workbook Workbook { get { return _row.Worksheet.Workbook; } }

		#endregion //Properties

		#endregion //RefBase Overrides

		#region Methods

		#region GetRelativeAddressesInArrayFormula

		/// <summary>
		/// Obtains the relative addresses for the reference within the calc network to the start of the array formula.
		/// </summary>
		/// <param name="relativeColumn">Returns the relative column for this reference to the start of the array formula.</param>
		/// <param name="relativeRow">Returns the relative row for this reference to the start of the array formula.</param>
		public void GetRelativeAddressesInArrayFormula(out int relativeColumn, out int relativeRow)
		{
			ArrayInteriorFormula interiorFormula = this.Formula as ArrayInteriorFormula;

			if(interiorFormula == null)
			{
				relativeRow = 0;
				relativeColumn = 0;
				return;
			}

			WorksheetRegion region = interiorFormula.ArrayFormula.CellRange;

			relativeRow = _row.Index - region.FirstRow;
			relativeColumn = _columnIndex - region.FirstColumn;
		}
		#endregion //GetRelativeAddressesInArrayFormula

		#endregion //Methods

		#region Internal properties/methods

		#region HasArrayFormula
		internal bool HasArrayFormula
		{
			get { return _formula != null && _formula.IsArrayInteriorFormula; }
		}
		#endregion //HasArrayFormula

		#region IsHidden
		/// <summary>
		/// Determines if either the row or the column are hidden.
		/// </summary>
		public bool IsHidden
		{
			get { return _row.Hidden || _row.Worksheet.IsColumnHidden(_columnIndex); }
		}
		#endregion //IsHidden

		#endregion //Internal properties/methods
	}
	#endregion // CellCalcReferenceBase

	#region CellCalcReference

	/// <summary>Internal class that represents a generric Formula cell reference.</summary>
	internal sealed class CellCalcReference :
		CellCalcReferenceBase
	{
		#region Constructor

		public CellCalcReference(WorksheetRow row, short columnIndex) :
			base(row, columnIndex)
		{
		}

		#endregion //Constructor

		#region RefBase Overrides

		#region Methods

		public override bool ContainsReference( IExcelCalcReference inReference )
		{
			RefBase resolvedReference = ExcelCalcEngine.GetResolvedReference(inReference) as RefBase;

			if (resolvedReference == null || resolvedReference is NamedCalcReferenceBase)
				return false;

			CellCalcReference cellCalcReference = resolvedReference as CellCalcReference;
			if (cellCalcReference != null)
				return (this == cellCalcReference);

			IList<WorksheetRegion> regions = CalcUtilities.GetRegionGroup(resolvedReference);
			for (int i = 0; i < regions.Count; i++)
			{
				if (regions[i].Contains(_row, _columnIndex))
					return true;
			}
			return false;
		}
		#endregion //Methods

		#region EqualsReference

		protected override bool EqualsReferenceHelper(IExcelCalcReference resolvedReference)
		{
			var cellReference = resolvedReference as CellCalcReference;

			if (cellReference == null)
				return false;

			return (_row == cellReference._row && this._columnIndex == cellReference._columnIndex);
		}
		#endregion //EqualsReference

		#region GetHashCode

		public sealed override int GetHashCode()
		{
			return _row.GetHashCode() ^ (_columnIndex << 16);	//16 bits is enough for row. 
		}
		#endregion //GetHashCode	
	
		#region IsSubsetReference

		public sealed override bool IsSubsetReference(IExcelCalcReference inReference)
		{
			return this.ContainsReference( inReference );
		}
		#endregion //IsSubsetReference

		#endregion //RefBase Overrides

		#region Internal properties/methods

		#region EnsureCalculated

		public void EnsureCalculated()
		{
			Workbook workbook = this.Workbook;
			if (workbook != null)
				workbook.EnsureCalculated(this);
		}
		#endregion //EnsureCalculated

		#region ShouldBeRecalculatedOnNextLoad
		public bool ShouldBeRecalculatedOnNextLoad()
		{
			// formulas that are set as always dirty and formulas that were dirty (broke a circularity) or were
			// in a circularity will need to be recalculated because the value they currently would be using came
			// from an Excel Workbook load
			if (this.IsDirty || this.IsInCircularity)
				return true;

			// Any formula that references a formula that is always dirty will have it's formula
			// recalculated.
			//
			if (this.Formula != null && this.Formula.HasAlwaysDirty)
				return true;

			return false;
		}
		#endregion //ShouldBeRecalculatedOnNextLoad

		#endregion //Internal properties/methods
	}
	#endregion //CellCalcReference

	#region DataValidationCalcReference
	/// <summary>
	/// Calc Engine reference class supporting Data Validation.
	/// </summary>
	internal sealed class DataValidationCalcReference : CellCalcReferenceBase
	{
		// This ensures that comparison between date types produce accurate results and
		// comparisons between a data type and a primitive type rely on the formula
		// for output instead of the value to dermine whether the formula uses a value or a range.
		// Combining the value/formula output could result in a range being used as a value for comparisons
		// which inadvertently casts the range as the type as the value.
		public bool RequiresScalar { get; private set; }
        
		#region Constructor

		public DataValidationCalcReference(WorksheetRow row, short columnIndex, bool requiresScalar)
			: base(row, columnIndex)
		{
			this.RequiresScalar = requiresScalar;

			//Below line of code may look redundant. It is required so that no cells are 
			//missed out due to constraints applied in formula at the template end. E.g. in case
			//of formula like =IF(ISNUMBER(A1),SUM(A1:A10),"Empty"), at design time
			//the A1 will be seen as IsNumber reference only and will be added to 
			//IsNumberOnly_Ref collection in CalcEngine. At runtime though, if the user
			//enters a string instead of a number in A1, we want the CalcEngine to be able to get back 
			//such Data Validation references for re-evaluation and execute the Data Validation Rules.
			//Thus the CalcRef is constructed with a null value as we do not know when it will be executed.
			IsDirty = true;
		}

		#endregion //Constructor

		#region RefBase Overrides

		#region methods

		public override bool ContainsReference(IExcelCalcReference inReference)
		{
			// The DV reference is not considered to contain any other reference.
			//
			return false;
		}

		#region EqualsReference

		protected override bool EqualsReferenceHelper(IExcelCalcReference resolvedReference)
		{
			var dataValidationReference = resolvedReference as DataValidationCalcReference;

			if (dataValidationReference == null)
				return false;

			return (this._row == dataValidationReference._row && this._columnIndex == dataValidationReference._columnIndex);
		}
		#endregion //EqualsReference

		#region GetHashCode

		public override int GetHashCode()
		{
			return _row.GetHashCode() ^ (_columnIndex << 16);	//16 bits is enough for row. 
		}
		#endregion //GetHashCode	

		#region IsSubsetReference

		public sealed override bool IsSubsetReference(IExcelCalcReference inReference)
		{
            // DV references should not be involved in ContainsReference. 
            // If, for some reason, they are contained in some other
            // reference, that reference should not be considered dirty.
            // Otherwise all DV formulas would be re-calculated with every 
            // spreadsheet calculation. 
            // However, this inhibits the most recently calculated
            // DV reference's value from being included in a calculated
            // formula.
			return false;
		}
		#endregion //IsSubsetReference

		#endregion methods

		#endregion RefBase Overrides
        
		#region CalcReference Overrides

		#region properties

		public override IExcelCalcReferenceCollectionEx Predecessors
		{
			get { return EmptyReferencesCollection.Instance; }
		}
		#endregion //Properties

		#region methods

		protected override bool ShouldAddFormulaToCalcNetwork
		{
			//Data Validation references should never be considered when building calc network.

			get { return false; }
		}

		#endregion methods

		#endregion CalcReference Overrides

		#region Base Class Overrides

		#region protected

		protected sealed override ExcelCalcValue ValueInternal
		{
			get
			{
				//Since the reference is always constructed for a formula, it is safe to directly cast the value.
				return Formula.CalculatedValue;
			}
		}
		#endregion // protected

		#endregion // Base Class Overrides
	}
	#endregion //DataValidationCalcReference
}
