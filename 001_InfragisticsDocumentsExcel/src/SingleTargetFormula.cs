using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.CompilerServices;
using Infragistics.Documents.Excel.FormulaUtilities;
using Infragistics.Documents.Excel.FormulaUtilities.Tokens;
using Infragistics.Documents.Excel.CalcEngine;
using Infragistics.Documents.Excel.FormulaUtilities.CalcEngine;

namespace Infragistics.Documents.Excel
{
	internal class SingleTargetFormula : Formula, IExcelCalcFormula, IExcelCalcReferenceCollectionEx, IExcelCalcReferenceCollection, IEnumerable<IExcelCalcReference>
	{
		#region Member Variables

		private ExcelCalcValue _calculatedValue;
		private BitArray _dynamicReferencesAreUsedFlags;
		private readonly List<IExcelCalcReference> _references;
		private int _staticReferenceCount;
		private RefBase _targetReference;

		#endregion Member Variables

		#region Constructor
		internal SingleTargetFormula(byte creationCellReferenceModeEncoded, FormulaType type)
			: base(creationCellReferenceModeEncoded, type)
		{
            _references = new List<IExcelCalcReference>();
		}

		internal SingleTargetFormula(ArrayFormula arrayFormula): base(arrayFormula)
		{
            _references = new List<IExcelCalcReference>();
		}

		internal SingleTargetFormula(WorksheetDataTable dataTable)
			: base(dataTable)
		{
            _references = new List<IExcelCalcReference>();
		}

		internal SingleTargetFormula(Formula formula, bool forceCloneTokenArray = false) : base(formula, forceCloneTokenArray)
		{
            _references = new List<IExcelCalcReference>();
		}
		#endregion //Constructor

		#region Base Class Overrides

		#region Clone

		internal override Formula Clone()
		{
			return new SingleTargetFormula(this, false);
		}
		#endregion //Clone

		#region CurrentFormat

		internal override WorkbookFormat CurrentFormat
		{
			get
			{
				if (_targetReference != null)
				{
					Workbook workbook = _targetReference.Workbook;
					if (workbook != null)
					{
						return workbook.CurrentFormat;
					}
				}
				return base.CurrentFormat;
			}
		}
		#endregion //CurrentFormat

		#region OwningCellColumnIndex

		internal override short OwningCellColumnIndex
		{
			get
			{
				CellCalcReference cellReference = _targetReference as CellCalcReference;
				if (cellReference == null)
				{
					return -1;
				}
				return cellReference.ColumnIndex;
			}
		}
		#endregion //OwningCellColumnIndex

		#region OwningCellRow

		internal override WorksheetRow OwningCellRow
		{
			get
			{
				CellCalcReference cellReference = _targetReference as CellCalcReference;
				if (cellReference == null)
				{
					return null;
				}
				return cellReference.Row;
			}
		}
		#endregion //OwningCellRow

		#region RefreshInCalcNetwork

		internal override void RefreshInCalcNetwork()
		{
			if (_targetReference != null && _targetReference.Formula == this && this.OwningCellRow != null)
			{
				_targetReference.SetFormula(this, false, true);
			}
		}
		#endregion //RefreshInCalcNetwork

		#region Worksheet

		internal override Worksheet Worksheet
		{
			get
			{
				if (_targetReference == null)
				{
					return null;
				}
				return _targetReference.Worksheet;
			}
		}
		#endregion //Worksheet

		#endregion //Base Class Overrides

		#region Methods

		#region Private/Internal Methods

		#region BinarySearchDynamicCells

		private int BinarySearchDynamicCells(CellCalcReference cellReference)
		{
			int low = this.GetTotalIndex(0);
			int high = _references.Count - 1;
			while (low <= high)
			{
				int index = low + ((high - low) / 2);
				int comparison = CompareCells(cellReference, _references[index] as CellCalcReference);
				if (comparison == 0)
				{
					return index;
				}
				if (comparison < 0)
				{
					low = index + 1;
				}
				else
				{
					high = index - 1;
				}
			}
			return ~low;
		}

		#endregion //BinarySearchDynamicCells

		#region CompareCells

		private static int CompareCells(CellCalcReference cellReference, CellCalcReference testValue)
		{
			if (cellReference == testValue)
			{
				return 0;
			}
			if (testValue == null)
			{
				return 1;
			}
			int colDiff = testValue.ColumnIndex - cellReference.ColumnIndex;
			if (colDiff != 0)
			{
				return colDiff;
			}

			int rowDiff = testValue.Row.Index - cellReference.Row.Index;
			if (rowDiff != 0)
			{
				return rowDiff;
			}

			return testValue.Worksheet.SheetId - cellReference.Worksheet.SheetId;
		}
		#endregion //CompareCells 

		#region EnsureDynamicReferencesSize

		private void EnsureDynamicReferencesSize(int dynamicIndex)
		{
			if (_dynamicReferencesAreUsedFlags == null)
			{
				_dynamicReferencesAreUsedFlags = new BitArray(dynamicIndex + 1);
			}
			else
			{
				if (_dynamicReferencesAreUsedFlags.Length <= dynamicIndex)
				{
					_dynamicReferencesAreUsedFlags.Length = _dynamicReferencesAreUsedFlags.Length * 2;
				}
			}
		}

		#endregion //EnsureDynamicReferencesSize

		#region GetDynamicIndex

		private int GetDynamicIndex(int totalIndex)
		{
			return (totalIndex - _staticReferenceCount);
		}
		#endregion //GetDynamicIndex

		#region GetTotalIndex

		private int GetTotalIndex(int dynamicReferenceIndex)
		{
			return (dynamicReferenceIndex + _staticReferenceCount);
		}
		#endregion //GetTotalIndex

		#region InsertReference

		private void InsertReference(IExcelCalcReference resolvedReference, int referenceIndex, out int dynamicIndex)
		{
			dynamicIndex = this.GetDynamicIndex(referenceIndex);
			if (_dynamicReferencesAreUsedFlags != null)
			{
				int dynamicReferenceCount = this.GetDynamicReferenceCount();
				this.EnsureDynamicReferencesSize(dynamicReferenceCount);
				for (int i = dynamicReferenceCount - 1; i >= dynamicIndex; i--)
				{
					_dynamicReferencesAreUsedFlags.Set(i + 1, _dynamicReferencesAreUsedFlags.Get(i));
				}
			}
			_references.Insert(referenceIndex, resolvedReference);
		}
		#endregion //InsertReference

		#region OnDynamicReferenceUsed

		private void OnDynamicReferenceUsed(int dynamicIndex)
		{
			this.EnsureDynamicReferencesSize(dynamicIndex);
			_dynamicReferencesAreUsedFlags.Set(dynamicIndex, true);
		}
		#endregion //OnDynamicReferenceUsed

		#endregion //Private/Internal Methods        

		#region Public Methods

		#region AddDynamicReference

		/// <summary>
		/// Adds any reference used within a formula (such as from an INDIRECT) to this formulas dynamic references.
		/// This router method calls a method requiring a non-nullable CalcEngine. To call the non-router method - 
		/// which is more efficient (if we already have access to a non-null CalcEngine object), use 
		/// <see cref="AddDynamicReference(IExcelCalcReference, ExcelCalcEngine)"/>, instead.
		/// </summary>
		/// <param name="reference">The cell reference being added</param>
		/// <returns>False if the formula already referenced this cell (as a static reference), true if it did not.</returns>
		bool IExcelCalcFormula.AddDynamicReference(IExcelCalcReference reference)
		{
			ExcelCalcEngine calcEngine = null;
			Workbook workbook = this.TargetReference.Workbook;
			if (workbook != null)
			{
				calcEngine = workbook.CalcEngine;
			}
			return AddDynamicReference(reference, calcEngine);
		}

		/// <summary>
		/// Adds any reference used within a formula (such as from an INDIRECT) to this formulas dynamic references.
		/// </summary>
		/// <param name="reference">The cell reference being added</param>
		/// <param name="calcEngine">The calc engine</param>
		/// <returns>False if the formula already referenced this cell (as a dependency), true if it did not.</returns>
		public bool AddDynamicReference(IExcelCalcReference reference, ExcelCalcEngine calcEngine)
		{
			IExcelCalcReference resolvedReference = ExcelCalcEngine.GetResolvedReference(reference);
			if ((resolvedReference is ExcelReferenceError) || (resolvedReference is NamedCalcReferenceUnconnected))
			{
				return false;
			}

			// check all the static references first
			int totalIndex = 0;
			while (totalIndex < _staticReferenceCount)
			{
				if (_references[totalIndex].IsSubsetReference(resolvedReference))
				{
					return false;
				}
				totalIndex++;
			}

			CellCalcReference cellReference = resolvedReference as CellCalcReference;
			if (cellReference != null)
			{
				int minIndex = BinarySearchDynamicCells(cellReference);
				if (0 <= minIndex)
				{
					this.OnDynamicReferenceUsed(this.GetDynamicIndex(minIndex));
					return false;
				}
				int dynamicIndex;
				this.InsertReference(cellReference, ~minIndex, out dynamicIndex);
				this.OnDynamicReferenceUsed(dynamicIndex);
			}
			else
			{
				int totalCount = _references.Count;
				int dynamicIndex = 0;
				while (totalIndex < totalCount)
				{
					IExcelCalcReference existingReference = _references[totalIndex];
					if (!(existingReference is CellCalcReference) && existingReference.Equals(resolvedReference))
					{
						this.OnDynamicReferenceUsed(dynamicIndex);
						return false;
					}
					totalIndex++;
					dynamicIndex++;
				}
				int indexToStore = this.GetDynamicIndex(_references.Count);
				_references.Add(resolvedReference);
				this.OnDynamicReferenceUsed(indexToStore);
			}
			if (calcEngine != null) 
			{
				calcEngine.AddDynamicDependency(resolvedReference, _targetReference);
			}
			return true;
		}
		#endregion //AddDynamicReference

		#region ClearStaleDynamicReferences

		/// <summary>
		/// Clears all dynamic references that have not been used. The 
		/// dynamic portion of a formula's references is repopulated when it 
		/// is evaluated.
		/// </summary>
		/// <param name="calcEngine">CalcEngine to use to clear the reference</param>
		public void ClearStaleDynamicReferences(ExcelCalcEngine calcEngine)
		{
			int dynamicReferenceCount = this.GetDynamicReferenceCount();
			if ((_dynamicReferencesAreUsedFlags != null) && (dynamicReferenceCount != 0))
			{
				for (int i = dynamicReferenceCount - 1; i >= 0; i--)
				{
					if (!_dynamicReferencesAreUsedFlags.Get(i))
					{
						int totalIndex = this.GetTotalIndex(i);
						IExcelCalcReference reference = _references[totalIndex];
						_references.RemoveAt(totalIndex);

						calcEngine.RemoveDynamicPredecessor(reference, _targetReference);
					}
				}
				_dynamicReferencesAreUsedFlags.SetAll(false);
			}
		}

		#endregion //ClearStaleDynamicReferences        

		#region Evaluate

		public ExcelCalcValue Evaluate(Workbook workbook)
		{
            if (this._targetReference.IsNamedReference)
            {
                return null;
            }

			return this.EvaluateHelper(workbook, this._targetReference, false);
		}


		#endregion //Evaluate

		#region EvaluateHelper

		/// <summary>
		/// Evaluates the reference.  isInOptimizableSelector boolean value is used by the SelectedCalcValueConverterNode class which
		/// is part of a calc engine optimization handling most refernece evaluations.  If set to true this value tells our engine to not
		/// perform an evaluate optimization as this type of references is the only one to be used when evaluating the actual Selector
		/// node.
		/// </summary>
		/// <param name="workbook"></param>
		/// <param name="ultimateTargetReference"></param>
		/// <param name="isInOptimizableSelector"></param>
		/// <returns></returns>
		public ExcelCalcValue EvaluateHelper(Workbook workbook, IExcelCalcReference ultimateTargetReference, bool isInOptimizableSelector)
		{
            if (this.IsDataTableInteriorFormula)
            {
                return this._calculatedValue;
            }

            if (this.TargetReference.IsInNamedReferenceOnlyCircularity)
            {
                // If we were referenced only by an ARRAY-ENTERED named reference, any formula in the circularity
                // results in a NAME? calc value.
                return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Name));
            }

            try
            {
                ExcelCalcNumberStack stack = new ExcelCalcNumberStack(ultimateTargetReference, this);
                stack.IsInOptimizableSelector = isInOptimizableSelector;

                FormulaContext context;
                if (_targetReference == ultimateTargetReference)
                {
                    context = new FormulaContext(workbook, this.FormulaOwningTokensToEvaluate);
                }
                else
                {
                    CellCalcReference concreteReference = ultimateTargetReference as CellCalcReference;
                    if (concreteReference != null)
                    {
                        context = new FormulaContext(
                            workbook, concreteReference.Worksheet, concreteReference.Row, concreteReference.ColumnIndex, this.FormulaOwningTokensToEvaluate);
                    }
                    else
                    {
                        context = new FormulaContext(workbook, this.FormulaOwningTokensToEvaluate);
                    }
                }

                FormulaEvaluator visitor = FormulaEvaluator.Initialize(context, this.TargetReference, stack);
                visitor.VisitAll();

                if (stack.Count() == 0)
                {
                    return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Value));
                }

                ExcelCalcValue retValue = stack.Pop();
                if (retValue.Value is UltraCalcErrorException)
                {
                    retValue = new ExcelCalcValue(new ExcelCalcErrorValue((((UltraCalcErrorException)retValue.Value).Value).Code));
                }
                return retValue;
            }
            catch (Exception ex)
            {
                return new ExcelCalcValue(ex);
            }
		}
		#endregion //EvaluateHelper

		#region GetDynamicReferenceCount

		public int GetDynamicReferenceCount()
		{
			return _references.Count - _staticReferenceCount;
		}
		#endregion //GetDynamicReferenceCount

		#region SetTargetReference

		public void SetTargetReference(RefBase targetReference, Workbook workbook)
		{
			if (_targetReference == targetReference)
			{
				return;
			}

			RefBase oldTargetReference = _targetReference;
			_targetReference = targetReference;

			if (oldTargetReference != null)
			{
				if (this.IsSharedFormula)
				{
					if ((targetReference == null) && (oldTargetReference.Worksheet != null))
					{
						oldTargetReference.Worksheet.OnSharedFormulaRemoved(this, true);
					}
				}
				else
				{
					this.DisconnectReferences();
				}
			}

			_references.Clear();
			if (_dynamicReferencesAreUsedFlags != null)
			{
				_dynamicReferencesAreUsedFlags.SetAll(false);
			}

			if (_targetReference != null)
			{
				if (!this.IsConnected)
				{
					this.ReconnectReferences(new FormulaContext(_targetReference.Workbook, this));
				}
				if (!this.FormulaOwningTokensToEvaluate.IsReferenceFormula)
				{
					FormulaContext context = new FormulaContext(workbook, this.FormulaOwningTokensToEvaluate);
					StaticReferenceFinder finder = StaticReferenceFinder.Initialize(context, this);
					finder.VisitAll();
				}
			}

			_staticReferenceCount = _references.Count;
		}
		#endregion //SetTargetReference

		#endregion //Public Methods       

		#endregion //Methods

		#region Properties

		#region ExcelCalcValue

		public ExcelCalcValue CalculatedValue
		{
			get { return _calculatedValue; }
			set { _calculatedValue = value; }
		}
		#endregion //ExcelCalcValue

		#region HasAlwaysDirty

		public bool HasAlwaysDirty
		{
            get { return this.RecalculateAlways; }
		}
		#endregion //HasAlwaysDirty

		#region IsTargetThePrimaryOwnerOfValue
		public virtual bool IsTargetThePrimaryOwnerOfValue
		{
			get { return true; }
		}
		#endregion //IsTargetThePrimaryOwnerOfValue

		#region TargetReference

		public RefBase TargetReference
		{
			get { return _targetReference; }
		}
		#endregion //TargetReference

		#region IExcelCalcFormula Members

		/// <summary>
		/// Returns a calc reference to the calc network node representing the value 
		/// that holds the calc value identifying the result of the formula.
		/// </summary>
		IExcelCalcReference IExcelCalcFormula.BaseReference
		{
			get { return this.TargetReference; }
		}

		/// <summary>
		/// Returns a collection of references that have been dynamically referenced (not 
		/// previously referenced in a precedent role explicitly).
		/// </summary>
		IExcelCalcReferenceCollection IExcelCalcFormula.DynamicReferences
		{
			get { return new DynamicReferenceCollection(this); }
		}

		/// <summary>
		/// Evaluates the specified reference.
		/// </summary>
		/// <param name="reference"></param>
		/// <returns></returns>
		ExcelCalcValue IExcelCalcFormula.Evaluate(IExcelCalcReference reference)
		{
            return this.EvaluateHelper(this.TargetReference.Workbook, reference, false);
		}

		/// <summary>
		/// Returns the formulas formula string.
		/// </summary>
		string IExcelCalcFormula.FormulaString
		{
			get { return this.ToString(); }
		}

		/// <summary>
		/// Returns a collection of references that have been statically referenced explicitly.
		/// </summary>
		IExcelCalcReferenceCollection IExcelCalcFormula.References
		{
			get { return new StaticReferenceCollection(this); }
		}

		#endregion //IExcelCalcFormula Members       

        #region IExcelCalcReferenceCollection Implementation       
        private class DynamicReferenceCollection : IExcelCalcReferenceCollection
        {
            private readonly SingleTargetFormula _owner;

            public DynamicReferenceCollection(SingleTargetFormula owner)
            {
                _owner = owner;
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                int index = _owner._staticReferenceCount;
                while (index < _owner._references.Count)
                {
                    yield return _owner._references[index];
                    index++;
                }
            }

            public override bool Equals(object obj)
            {
                DynamicReferenceCollection that = obj as DynamicReferenceCollection;
                if (that == null)
                {
                    return false;
                }

                return _owner == that._owner;
            }

            public override int GetHashCode()
            {
                return _owner.GetHashCode() + 1;
            }
        }
        #endregion //IExcelCalcReferenceCollection Implementation      

        #region IEnumerable<IExcelCalcReference> Members
        IEnumerator<IExcelCalcReference> IEnumerable<IExcelCalcReference>.GetEnumerator()
        {
            return _references.GetEnumerator() as IEnumerator<IExcelCalcReference>;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _references.GetEnumerator();
        }

        #endregion


        #region IExcelCalcReferenceCollection Implementation   

        private class StaticReferenceCollection : IExcelCalcReferenceCollection
        {
            private readonly SingleTargetFormula _owner;

            public StaticReferenceCollection(SingleTargetFormula owner)
            {
                _owner = owner;
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                int index = 0;
                while (index < _owner._staticReferenceCount)
                {
                    yield return _owner._references[index];
                    index++;
                }
            }

            public override bool Equals(object obj)
            {
                StaticReferenceCollection that = obj as StaticReferenceCollection;
                if (that == null)
                {
                    return false;
                }

                return _owner == that._owner;
            }

            public override int GetHashCode()
            {
                return _owner.GetHashCode() + 1;
            }
        }
        #endregion //IExcelCalcReferenceCollection Implementation        

		#region StaticReferenceFinderVisitor Class
        private sealed class StaticReferenceFinder : FormulaTokenVisitor
        {
            [ThreadStatic] private static StaticReferenceFinder _instance;
            private SingleTargetFormula _formula;
            private UltraCalcFunctionFactory _functionFactory;
            private readonly Stack<int> _operandIndexStack;
            private FormulaToken[] _postfixTokenList;
            private readonly Dictionary<int, TokenClass> _staticTokenReferenceIndexesAndClasses;
            private StaticReferenceFinder()
            {
                _operandIndexStack = new Stack<int>();
                _staticTokenReferenceIndexesAndClasses = new Dictionary<int, TokenClass>();
            }
            public override void Reset()
            {
                _staticTokenReferenceIndexesAndClasses.Clear();
                _functionFactory = null;
                _postfixTokenList = null;
                _formula = null;
                base.Reset();
            }
            protected override void OnVisitAllCompleted()
            {
                if (_operandIndexStack.Count != 0)
                {
                    this.OnOperandAccessedStatically(_operandIndexStack.Pop(), true, CalcUtilities.GetExpectedFormulaResultTokenClass(_formula.TargetReference));
                }

                for (int i = 0; i < _postfixTokenList.Length; i++)
                {
                    TokenClass parameterTokenClass;
                    if (_staticTokenReferenceIndexesAndClasses.TryGetValue(i, out parameterTokenClass))
                    {
                        this.AddStaticReference(i, parameterTokenClass);
                    }
                }
                base.OnVisitAllCompleted();
            }
            public override void VisitAttrChooseToken(AttrChooseToken token)
            {
                this.OnOperandAccessedStatically(_operandIndexStack.Pop(), true, TokenClass.Value);
                _operandIndexStack.Push((int)token.ChooseFunctionIndex);
                this.CurrentTokenIndex = token.ChooseFunctionIndex;
            }
            public override void VisitAttrIfToken(AttrIfToken token)
            {
                this.OnOperandAccessedStatically(_operandIndexStack.Pop(), true, TokenClass.Value);
                _operandIndexStack.Push((int)token.IfFunctionIndex);
                this.CurrentTokenIndex = token.IfFunctionIndex;
            }
            public override void VisitAttrSkipToken(AttrSkipToken token)
            {
            }
            public override void VisitBinaryOperatorToken(BinaryOperatorToken token)
            {
                this.ProcessFunction(token.Accept(GetCalcFunctionVisitor.Instance, _functionFactory), 2);
            }
            public override void VisitFunctionOperator(FunctionOperator token)
            {
                this.ProcessFunction(token.Accept(GetCalcFunctionVisitor.Instance, _functionFactory), token.ArgumentCount);
            }
            public override void VisitFunctionToken(IFunctionToken token)
            {
                this.ProcessFunction(token.FormulaToken.Accept(GetCalcFunctionVisitor.Instance, _functionFactory), token.ArgumentCount);
            }
            public override void VisitFunctionVOperator(FunctionVOperator token)
            {
                this.ProcessFunction(token.Accept(GetCalcFunctionVisitor.Instance, _functionFactory), token.ArgumentCount);
            }
            public override void VisitNameToken(NameToken token)
            {
                if (token.NamedReference.Type == NameType.AddInFunctionName)
                {
                    return;
                }
                base.VisitNameToken(token);
            }
            public override void VisitOperandToken(OperandToken token)
            {
                _operandIndexStack.Push((int)this.CurrentTokenIndex);
            }
            public override void VisitUnaryOperatorToken(UnaryOperatorToken token)
            {
                this.ProcessFunction(token.Accept(GetCalcFunctionVisitor.Instance, _functionFactory), 1);
            }
            private void AddStaticReference(int index, TokenClass expectedParameterClass)
            {
                IExcelCalcReference concreteReference = ((ReferenceToken)_postfixTokenList[index]).GetCalcValue(Context) as IExcelCalcReference;
                if (concreteReference == null)
                {
                    return;
                }

                // If we are an array formula, reference tokens used against a VALUE class are not added as static
                // references when they refer to more than a single cell, for example:
                //
                // 1) references to multi-cell reference named references
                // 2) 3-D references
                // 3) references to multi-reference B1:B3 C2:C4 for example
                //
                // All of these cases want to produce dependency chains at the cell level so that individual cells can be 
                // dirty marked independent of the rest of the array formula. Also, this cell level dependency chains allow
                // for the engine to spider from these individual cells and add the calculations that take part in the array
                // formula.
                //
                if (this.Context.Formula.Type == FormulaType.ArrayFormula && expectedParameterClass == TokenClass.Value)
                {
                    // Check for a WorksheetRegion.  A multi-cell Worksheet Region in a value class type of context can only
                    // mean we have one of the cases listed above, so it is skipped.
                    object concreteContext = concreteReference.Context;
                    WorksheetRegion region = concreteContext as WorksheetRegion;
                    if (region != null)
                    {
                        // if it is a multi-cell reference, skip it.
                        if (region.IsSingleCell == false)
                        {
                            return;
                        }
                    }
                    else
                    {
                        // check for a list type which would mean we are looking at a Multi-Area reference.
                        List<WorksheetRegion> regionList = concreteContext as List<WorksheetRegion>;
                        if (regionList != null)
                        {
                            if (regionList.Count != 1 || regionList[0].IsSingleCell == false)
                            {
                                // anything but a single single-cell area is skipped.
                                return;
                            }
                        }
                    }
                }
                else if (expectedParameterClass == TokenClass.Value)
                {
                    // This else statement catches cases where we are in a normal formula and have a query that points back at us.
                    // Normally our calc engine does not allow this, however, we need to prevent it if we are doing this with an
                    // intersection query. Example: " =1:1 35" which is an intersection between the first row and cell A35.
                    // Depending of the order this is evaluated we might get a #VALUE! (being processed at A35 first) or the correct
                    // value of 1.
                    //
                    // NOTE: This only occurs when a query hits back at our formulas cell so we need to check for that here.
                    WorksheetCellAddress formulasAddress = this.Context.OwningCellAddress;
                    if (formulasAddress.IsValid)
                    {
                        object concreteContext = concreteReference.Context;
                        WorksheetRegion region = concreteContext as WorksheetRegion;
                        if (region != null && region.Worksheet == this.Context.Worksheet)
                        {
                            // If this query hits our cell we need to return a new dependency with the starting 
                            // cell we were trying to reference. This will allow us to return a valid value on
                            // those intersection queries as we no longer are pointing back at ourselves.

                            // Check for intersection that doesn't include our cell
                            int formulasRowIndex = formulasAddress.RowIndex;
                            short formulasColumnIndex = this.Context.OwningCellAddress.ColumnIndex;
                            if (region.IntersectsWith(formulasRowIndex, formulasColumnIndex, formulasRowIndex, formulasColumnIndex) == false)
                            {
                                // Column Intersection so replace the first cell in the region with our formula cell.
                                if (region.FirstRow <= formulasRowIndex && region.LastRow >= formulasRowIndex)
                                {
                                    concreteReference = region.Worksheet.Rows[formulasRowIndex].GetCellCalcReference((short)region.FirstColumn);
                                }
                                // Row intersection so replace the first column in the region with our foruma cell.
                                else if (region.FirstColumn <= formulasColumnIndex && region.LastColumn >= formulasColumnIndex)
                                {
                                    concreteReference = region.Worksheet.Rows[region.FirstRow].GetCellCalcReference(formulasColumnIndex);
                                }
                            }
                        }
                    }
                }
                
                // Note that, by this point, all 3-D references will be represented as WorksheetRegion, and references like B1:B3 C2:C4 will
                // be a list of WorksheetRegion, so we don't have to perform explicit checks against those classes, anymore. Each 
                // WorksheetRegion in a list will represent an individual reference.

                // we pass checks so add the reference to the list of static dependencies
                _formula._references.Add(concreteReference);
            }
            public static StaticReferenceFinder Initialize(FormulaContext context, SingleTargetFormula formula)
            {
                if (_instance == null)
                {
                    _instance = new StaticReferenceFinder();
                }
                StaticReferenceFinder target = _instance;
                if (target.Context != null)
                {
                    target = new StaticReferenceFinder();
                }
                target.Context = context;
                target._formula = formula;
                target._functionFactory = context.Workbook.CalcEngine.FunctionFactory;
                target._postfixTokenList = context.Formula.PostfixTokenList;
                target._staticTokenReferenceIndexesAndClasses.Clear();

                // Verify that the token list doesn't contain transient references.
                target.Context.Formula.VerifyTokenReferences();

                return target;
            }

            private void OnOperandAccessedStatically(int tokenIndex, bool willParameterBeDereferenced, TokenClass expectedParameterClass)
            {
                if (!willParameterBeDereferenced)
                {
                    return;
                }

                ReferenceToken token = _postfixTokenList[tokenIndex] as ReferenceToken;
                if (token == null)
                {
                    return;
                }

                // Relative addresses in a formula owned by a named reference are not static references.
                if (_formula.TargetReference.IsNamedReference == false || token.HasRelativeAddresses == false)
                {
                    NameToken nameToken = token as NameToken;
                    if (nameToken != null && nameToken.NamedReference.Type == NameType.AddInFunctionName)
                    {
                        return;
                    }

                    this._staticTokenReferenceIndexesAndClasses.Add(tokenIndex, expectedParameterClass);
                }
            }
            private void ProcessFunction(ExcelCalcFunction function, int argumentCount)
            {
                if (function == null)
                {
                    for (int i = argumentCount - 1; i >= 0; i--)
                    {
                        _operandIndexStack.Pop();
                    }
                }
                else
                {
                    for (int j = argumentCount - 1; j >= 0; j--)
                    {
                        this.OnOperandAccessedStatically(_operandIndexStack.Pop(), function.WillParameterBeDereferenced(j), function.GetExpectedParameterClass(j));
                    }
                }
                _operandIndexStack.Push((int)this.CurrentTokenIndex);
            }
        } 
		#endregion //StaticReferenceFinderVisitor Class

		#endregion //Properties
	}
}
