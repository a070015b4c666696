using System;
using System.Collections.Generic;
using System.Globalization;

namespace Infragistics.Documents.Excel.CalcEngine
{
	/// <summary>
	/// The stack of values a formula is evaluated on: arguments are pushed from left to right, an <see cref="ExcelCalcFunction"/>
	/// pops them in <see cref="ExcelCalcFunction.PerformEvaluation"/> and pushes its result.
	/// </summary>
	public class ExcelCalcNumberStack
	{
		#region Member Variables

		private readonly IExcelCalcReference _formulaOwner;
		private readonly SingleTargetFormula _formula;
		private readonly List<ExcelCalcValue> _values = new List<ExcelCalcValue>();

		#endregion //Member Variables

		#region Constructors

		/// <summary>
		/// Creates an empty stack that belongs to no formula.
		/// </summary>
		public ExcelCalcNumberStack() : this(null, null) { }

		internal ExcelCalcNumberStack(IExcelCalcReference formulaOwner, SingleTargetFormula formula)
		{
			_formulaOwner = formulaOwner;
			_formula = formula;
		}

		#endregion //Constructors

		#region Properties

		/// <summary>
		/// Gets the culture used to format numbers as text.
		/// </summary>
		public CultureInfo Culture
		{
			get { return CultureInfo.CurrentCulture; }
		}

		internal IExcelCalcReference FormulaOwner
		{
			get { return _formulaOwner; }
		}

		internal bool IsInOptimizableSelector { get; set; }

		internal Workbook Workbook
		{
			get { return ExcelCalcFunction.GetWorkbook(this); }
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Gets the number of values on the stack.
		/// </summary>
		public int Count()
		{
			return _values.Count;
		}

		internal void OnAfterFunctionEvaluation()
		{
		}

		internal void OnBeforeFunctionEvaluation(ExcelCalcFunction function, int argumentCount)
		{
		}

		/// <summary>
		/// Removes and returns the value on top of the stack.
		/// </summary>
		/// <exception cref="InvalidOperationException">The stack is empty.</exception>
		public ExcelCalcValue Pop()
		{
			int last = _values.Count - 1;
			if (last < 0)
				throw new InvalidOperationException();

			ExcelCalcValue value = _values[last];
			_values.RemoveAt(last);
			return value;
		}

		/// <summary>
		/// Puts a value on top of the stack.
		/// </summary>
		public void Push(ExcelCalcValue value)
		{
			_values.Add(value);
		}

		/// <summary>
		/// Removes values from the top until <paramref name="newCount"/> remain.
		/// </summary>
		public void Reset(int newCount)
		{
			if (newCount < 0)
				newCount = 0;

			if (newCount < _values.Count)
				_values.RemoveRange(newCount, _values.Count - newCount);
		}

		#endregion //Methods
	}
}
