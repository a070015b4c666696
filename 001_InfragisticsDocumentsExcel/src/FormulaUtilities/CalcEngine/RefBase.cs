using System;
using Infragistics.Documents.Excel.CalcEngine;
using Infragistics.Documents.Excel.FormulaUtilities.CalcEngine;
using Infragistics.Documents.Excel.FormulaUtilities.Tokens;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel.FormulaUtilities.CalcEngine
{
	/// <summary>internal class that represents a generric Excel reference.</summary>
	internal abstract class RefBase :
		IExcelCalcReference
	{
		#region Enums

		[Flags]
		private enum InternalFlags : byte
		{
			HasNewFormulaToBeCalculated = 0x04,
			IsDirty = 0x08,
			IsInCalcNetwork = 0x10,
			IsInCircularity = 0x20,
			IsInNamedReferenceOnlyCircularity = 0x40,
			NodeStateMask = 0x03,
		}

		#endregion //Enums

		#region Member variables

		private int _calcNetworkFinishTime;
		private InternalFlags _flags;
		private RefBase _nextReferenceInCalcNetwork;
		private RefBase _previousReferenceInCalcNetwork;
		private List<RefBase> _successors;

		public CalculationContext CalculationContext;

		#endregion //Member variables

		#region Constructor

		protected RefBase()
		{
		}

		#endregion //Constructor

		#region Base Overrides

		#region sealed - Equals

		public sealed override bool Equals(object obj)
		{
			var reference = obj as IExcelCalcReference;
			if (reference == null)
				return false;

			return this.EqualsReferenceHelper(ExcelCalcEngine.GetResolvedReference(reference));
		}

		#endregion //sealed - Equals

		#region ToString
		/// <summary>Returns a <see cref="System.String">String</see> that represents the current object.</summary>
		/// <returns>A <see cref="System.String">String</see> that represents the current object.</returns>
		public override string ToString()
		{
			return this.GetType().Name + "-" + this.AbsoluteName;
		}
		#endregion // ToString

		#endregion //Base Overrides

		#region abstract methods/properties

		protected abstract bool EqualsReferenceHelper(IExcelCalcReference resolvedReference);

		public abstract override int GetHashCode();

		public abstract bool ContainsReference( IExcelCalcReference inReference );

		public abstract bool IsSubsetReference(IExcelCalcReference inReference);

		/// <summary>Returns the column index where the reference is made.</summary>
		/// <remarks>For non cell based references this should return the start column index or -1</remarks>
		public abstract short ColumnIndex { get; }

		public abstract string ElementName { get; }
		public abstract WorksheetRow Row { get; }
		protected abstract ExcelCalcValue ValueInternal { get; }

		#endregion //abstract methods/properties

		#region virtual methods/properties

		

		public virtual void AddSuccessor(RefBase successor)
		{
			if (_successors == null)
				_successors = new List<RefBase>();

			_successors.Add(successor);
		}


		public IExcelCalcReference CreateReference(string inReference)
		{
			return CalcUtilities.GetReference(inReference, this.Row, this.ColumnIndex, this.Worksheet, this.Workbook);
		}

		public virtual WorksheetRegion GetLastRegionGroup()
		{
			IList<WorksheetRegion> regions = this.GetRegionGroup();

			if (regions != null && regions.Count > 0)
				return regions[regions.Count - 1];

			return null;
		}

		public virtual IList<WorksheetRegion> GetRegionGroup()
		{
			return null;
		}

		public IEnumerable<RefBase> GetSuccessors()
		{
			IEnumerable<RefBase> enumerable = _successors;
			if(enumerable == null)
				enumerable = RefBase.EmptyArray;

			return enumerable;
		}
		public void RemoveSuccessor(RefBase successor)
		{
			if(_successors != null )
				_successors.Remove(successor);
		}

		public void ResetCalcNetworkInfo()
		{
			this.NextReferenceInCalcNetwork = null;
			this.PreviousReferenceInCalcNetwork = null;

			this.HasNewFormulaToBeCalculated = false;
			this.IsDirty = false;
			this.IsInCircularity = false;
			this.IsInCalcNetwork = false;
			this.IsInNamedReferenceOnlyCircularity = false;
			this.CalcNetworkSortState = NodeState.NotVisited;

			if ( _successors != null)
				_successors.Clear();
		}

		public virtual RefBase ResolveReference(ref CalculationContext context, bool splitArraysForValueParameters, out  ExcelCalcErrorValue errorValue)
		{
			errorValue = null;

			if (!splitArraysForValueParameters)
				return this;

			// if we are not in a context where a value is expected, 
			if (context.ExpectedTokenClass != TokenClass.Value)
				return this;

			CellCalcReference ownerCell = CalculationContext.GetFormulaOwner(ref context) as CellCalcReference;
			if (ownerCell == null || !ownerCell.HasArrayFormula)
				return this;

			return this.ResolveReferenceForArrayFormula(ownerCell, out errorValue);
		}

		public void SetFormula(SingleTargetFormula newFormula, bool canClearPreviouslyCalculatedValue, bool forceSet = false)
		{
			if (!forceSet && newFormula == this.Formula)
				return;

			// The new value could potentially bubble up to save a new CellCalcReference instance of the new owner. For now we'll
			// ignore setting the formula an an owner that does not own formulas.
			//
			if (!this.CanOwnFormula)
				return;

			// remove the existing one
			this.RemoveFormula();

			Workbook workbook = this.Workbook;

			if (newFormula == null || workbook == null)
				return;

			newFormula.SetTargetReference(this, workbook);

			this.SetFormula(newFormula);
			
			if (this.ShouldAddFormulaToCalcNetwork)
				workbook.AddFormula(newFormula);

			// we need to ensure that if its being set that we reset the calc network so the next time we
			// buidl it, it will get added and we will also need to evaluate the new formula - however if 
			// calculations are currently being suspended the details of how the new addition fits into the
			// calc network may change later before the calcs are resumed so it makes no sense to calculate
			// now, that would actually risk a potential circularity
			//
			if (canClearPreviouslyCalculatedValue && !workbook.AreCalculationsSuspended
				&& workbook.CalculationMode == CalculationMode.Automatic)
			{
				// refresh the calc network when we are switching to auto mode
				workbook.CalcEngine.VerifyCalcNetwork();

				// set a new calculate value so we dont clear the previously calculated values
				this.Value = newFormula.Evaluate(workbook);
			}
		}

		public virtual RefBase ToDynamic()
		{
			return new DynamicReference(this);
		}

		#endregion //virtual methods/properties

		#region abstract properties/methods

		private sealed class DynamicReference : RefBase
		{
			private readonly RefBase _baseReference;

			public DynamicReference(RefBase baseReference)
			{
				_baseReference = baseReference;
				this.CalculationContext = _baseReference.CalculationContext;
			}

			public override SingleTargetFormula Formula { get { return _baseReference.Formula; } }
			public override bool CanOwnFormula { get { return _baseReference.CanOwnFormula; } }
			public override short ColumnIndex { get { return _baseReference.ColumnIndex; } }
			public override bool ContainsReference(IExcelCalcReference inReference) { return _baseReference.ContainsReference(inReference); }
			public override object Context { get { return _baseReference.Context; } }
			public override string ElementName { get { return _baseReference.ElementName; } }
			protected override bool EqualsReferenceHelper(IExcelCalcReference resolvedReference) { return _baseReference.EqualsReferenceHelper(resolvedReference); }
			public override int GetHashCode() { return _baseReference.GetHashCode(); }
			public override WorksheetRegion GetLastRegionGroup() { return _baseReference.GetLastRegionGroup(); }
			public override IList<WorksheetRegion> GetRegionGroup() { return _baseReference.GetRegionGroup(); }
			public override bool IsEnumerable { get { return _baseReference.IsEnumerable; } }
			public override bool IsNamedReference { get { return _baseReference.IsNamedReference; } }
			public override bool IsSubsetReference(IExcelCalcReference inReference) { return _baseReference.IsSubsetReference(inReference); }
			public override IExcelCalcReferenceCollectionEx References { get { return _baseReference.References; } }
			public override RefBase ResolvedReference { get { return _baseReference; } }
			public override RefBase ResolveReference(ref CalculationContext context, bool splitArraysForValueParameters, out ExcelCalcErrorValue errorValue)
			{
				return _baseReference.ResolveReference(ref context, splitArraysForValueParameters, out errorValue);
			}
			protected override RefBase ResolveReferenceForArrayFormula(CellCalcReference formulaOwner, out ExcelCalcErrorValue errorValue)
			{
				return _baseReference.ResolveReferenceForArrayFormula(formulaOwner, out errorValue);
			}
			public sealed override WorksheetRow Row { get { return _baseReference.Row; } }
			protected override void SetFormula(SingleTargetFormula formula) { _baseReference.SetFormula(formula); }
			public override RefBase ToDynamic() { return this; }
			public override ExcelCalcValue Value
			{
				get { return _baseReference.GetValue(true); }
				set { }
			}
			protected override ExcelCalcValue ValueInternal { get { return _baseReference.ValueInternal; } }
			public override Workbook Workbook { get { return _baseReference.Workbook; } }
		}

		

		#endregion //abstract properties/methods

		#region Protected properties/methods

		protected ExcelCalcValue GetValue(bool addDynamicReferences)
		{
			RefBase reference = this;
			Workbook workbook = this.Workbook;

			if (workbook != null)
			{
				// these could have been dependent on a formula being recalculated
				workbook.CalcEngine.TryReplaceDataTableInputCell(ref reference);
			}

			if (addDynamicReferences && this.CalculationContext.WillUseValueInCalculations)
			{
				IExcelCalcReference formulaOwner = CalculationContext.GetFormulaOwner(ref reference.CalculationContext);
				if (formulaOwner != null)
				{
					SingleTargetFormula singleTargetFormula = formulaOwner.Formula as SingleTargetFormula;
					if (singleTargetFormula != null && workbook != null)
					{
						singleTargetFormula.AddDynamicReference(reference, workbook.CalcEngine);
					}
					else
					{
						formulaOwner.Formula.AddDynamicReference(reference);
					}
				}
			}

			ExcelCalcValue value = reference.ValueInternal;

			// we cannot replace the excel calc value because it contains the 'CanModify' Property. 
			// Instead, we need to set the context to the calc value.

			if (value != null)
				value.CalculationContext = reference.CalculationContext;
			else
				value = ExcelCalcValue.Empty;

			return value;
		}

		#endregion ///Private properties/methods

		#region Virtual protected properties/methods

		protected virtual RefBase ResolveReferenceForArrayFormula(CellCalcReference formulaOwner, out ExcelCalcErrorValue errorValue)
		{
			errorValue = null;
			return this;
		}

		protected virtual void SetFormula(SingleTargetFormula formula)
		{
		}

		protected virtual void SetValue(ExcelCalcValue value)
		{
		}

		#endregion //Virtual protected properties/methods

		#region Private/Internal properties/methods

		#region GetFlag

		private bool GetFlag(InternalFlags flag)
		{
			return ((_flags & flag) == flag);
		}
		#endregion //GetFlag

		#region RemoveFormula

		private void RemoveFormula()
		{
			SingleTargetFormula oldFormula = this.Formula;

			if (oldFormula == null)
				return;

			Workbook workbook = this.Workbook;
			if (workbook != null)
				workbook.RemoveFormula(oldFormula);

			oldFormula.SetTargetReference(null, workbook);

			this.SetFormula((SingleTargetFormula)null);
		}
		#endregion //RemoveFormula

		#region SetFlag

		private void SetFlag(InternalFlags flag, bool value)
		{
			if (value)
				_flags = (InternalFlags)((byte)_flags | (byte)flag);
			else
				_flags = (InternalFlags)((byte)_flags & ~(byte)flag);
		}
		#endregion //SetFlag

		#endregion //Private/Internal properties/methods
		
		#region Public static properties/methods

		/// <summary>The default empty RefBase array.</summary>
		public static readonly RefBase[] EmptyArray = new RefBase[0];

		#endregion //Public static properties/methods

		#region Public accessors

		public string AbsoluteName { get { return "//" + this.ElementName; } }
		public virtual SingleTargetFormula Formula { get { return null; } }

		public int CalcNetworkFinishTime
		{
			get { return _calcNetworkFinishTime; }
			set { _calcNetworkFinishTime = value; }
		}

		public NodeState CalcNetworkSortState
		{
			get { return (NodeState)(_flags & InternalFlags.NodeStateMask); }
			set
			{
				// make sure the lower 2 bits are zero before we do the OR.
				_flags = (InternalFlags)((byte)_flags & (byte)~InternalFlags.NodeStateMask);
				_flags = (InternalFlags)((byte)_flags | (byte)value);
			}
		}

		public virtual bool CanOwnFormula
		{
			get { return false; }
		}

		#endregion //Public accessors

		IExcelCalcFormula IExcelCalcReference.Formula
		{
			get { return this.Formula; }
		}

		public virtual object Context { get { return null; } }

		/// <summary>
		/// Returns or sets a bool value indicating if there is a new formula that needs to be calculated.
		/// </summary>
		public bool HasNewFormulaToBeCalculated
		{
			get { return GetFlag(InternalFlags.HasNewFormulaToBeCalculated); }
			set { SetFlag(InternalFlags.HasNewFormulaToBeCalculated, value); }
		}

		public bool HasSuccessors { get { return _successors != null && _successors.Count > 0; } }

		/// <summary>Returns or sets a bool value indicating if the value has been dirtied (touched) by the user or the system.</summary>
		public bool IsDirty
		{
			get { return GetFlag(InternalFlags.IsDirty); }
			set { SetFlag(InternalFlags.IsDirty, value); }
		}

		public virtual bool IsEnumerable { get { return false; } }

		/// <summary>Returns or sets a bool value indicating that the reference appears in a calc network.</summary>
		public bool IsInCalcNetwork
		{
			get { return GetFlag(InternalFlags.IsInCalcNetwork); }
			set { SetFlag(InternalFlags.IsInCalcNetwork, value); }
		}

		public bool IsInCircularity
		{
			get { return GetFlag(InternalFlags.IsInCircularity); }
			set { SetFlag(InternalFlags.IsInCircularity, value); }
		}

		/// <summary>Returns true if the reference is to a named reference</summary>
		public virtual bool IsNamedReference { get { return false; } }

		public bool IsInNamedReferenceOnlyCircularity
		{
			get { return GetFlag(InternalFlags.IsInNamedReferenceOnlyCircularity); }
			set { SetFlag(InternalFlags.IsInNamedReferenceOnlyCircularity, value); }
		}

		public RefBase NextReferenceInCalcNetwork
		{
			get { return _nextReferenceInCalcNetwork; }
			set { _nextReferenceInCalcNetwork = value; }
		}

		public string NormalizedAbsoluteName { get { return this.AbsoluteName.ToLower(); } }
		public virtual IExcelCalcReferenceCollectionEx Predecessors { get { return this.References ?? EmptyReferencesCollection.Instance; } }

		public RefBase PreviousReferenceInCalcNetwork
		{
			get { return _previousReferenceInCalcNetwork; }
			set { _previousReferenceInCalcNetwork = value; }
		}

		public virtual IExcelCalcReferenceCollectionEx References { get { return null; } }

		/// <summary>
		/// For implicit intersection we need to save the resolved reference for downstream tokens to use
		/// So WILL NOT GET OVERWRITTEN BY THE NORMAL POLYMORPHIC SEMANTICS
		/// </summary>
		public virtual RefBase ResolvedReference {
			get { return this;} }

		protected virtual bool ShouldAddFormulaToCalcNetwork { get { return true; } }
		public virtual ExcelCalcValue Value
		{
			get { return this.GetValue(false); }
			set { this.SetValue(value); }
		}
		public virtual Workbook Workbook
		{
			get
			{
				Worksheet worksheet = this.Worksheet;
				if (worksheet != null)
					return worksheet.Workbook;
				else
					return null;
			}
		}

		public Worksheet Worksheet
		{
			get
			{
				WorksheetRow row = this.Row;
				if (row == null)
					return null;

				return row.Worksheet;
			}
		}

		IExcelCalcReferenceCollection IExcelCalcReference.References { get { return References; } }
	}
}
