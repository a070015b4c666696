/*
 * Builds one shared, read-only table that maps each built-in function or operator name to a single
 * instance of its class, so formula evaluation can find a function by name without regard to case.
 * The static BuiltIn instance is made once, when the type is first used. The constructor fills a
 * dictionary and wraps it, after which Functions cannot be changed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Infragistics.Documents.Excel.CalcEngine
{
	/// <summary>
	/// Maps function and operator names, without regard to case, to one instance of each built-in <see cref="ExcelCalcFunction"/>.
	/// </summary>
	internal class UltraCalcFunctionFactory
	{
		#region Member Variables

		/// <summary>
		/// The factory holding the built-in functions.
		/// </summary>
		internal static readonly UltraCalcFunctionFactory BuiltIn = new UltraCalcFunctionFactory();

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Each function object's own Name becomes its key, so the class's Name, not the order of
		/// the array, decides how a formula finds it.
		/// </summary>
		internal UltraCalcFunctionFactory()
		{
			// one instance of every built-in function and operator class
			ExcelCalcFunction[] functions =
			{
				new UltraCalcFunctionAverage(), new UltraCalcFunctionSum(), new UltraCalcFunctionUnaryPlus(),
				new UltraCalcFunctionUnaryMinus(), new UltraCalcFunctionPercent(), new UltraCalcFunctionConcat(),
				new UltraCalcFunctionConcatenate(), new UltraCalcFunctionEqual(), new UltraCalcFunctionNE(), new UltraCalcFunctionAbs(),
				new UltraCalcFunctionAnd(), new UltraCalcFunctionCos(), new UltraCalcFunctionACos(), new UltraCalcFunctionCosh(),
				new UltraCalcFunctionExp(), new UltraCalcFunctionExpon(), new UltraCalcFunctionGE(), new UltraCalcFunctionGT(),
				new UltraCalcFunctionIf(), new UltraCalcFunctionInt(), new UltraCalcFunctionLE(), new UltraCalcFunctionLT(),
				new UltraCalcFunctionMax(), new UltraCalcFunctionMin(), new UltraCalcFunctionMod(), new UltraCalcFunctionNot(),
				new UltraCalcFunctionOr(), new UltraCalcFunctionProduct(), new UltraCalcFunctionRound(), new UltraCalcFunctionSLN(),
				new UltraCalcFunctionDateValue(), new UltraCalcFunctionDate(), new UltraCalcFunctionDay(), new UltraCalcFunctionMonth(),
				new UltraCalcFunctionYear(), new UltraCalcFunctionHour(), new UltraCalcFunctionMinute(), new UltraCalcFunctionSecond(),
				new UltraCalcFunctionTimeValue(), new UltraCalcFunctionTime(), new UltraCalcFunctionMedian(), new UltraCalcFunctionVar(),
				new UltraCalcFunctionStdev(), new UltraCalcFunctionFixed(), new UltraCalcFunctionASinh(), new UltraCalcFunctionATanh(),
				new UltraCalcFunctionACosh(), new UltraCalcFunctionWeekDay(), new UltraCalcFunctionWeekNum(), new UltraCalcFunctionWorkDay(),
				new UltraCalcFunctionSin(), new UltraCalcFunctionSinh(), new UltraCalcFunctionSqrt(), new UltraCalcFunctionTrunc()
			};

			// OrdinalIgnoreCase compares without regard to culture, so "sum", "Sum" and "SUM" all
			// find the same entry.
			Dictionary<string, ExcelCalcFunction> byName = new Dictionary<string, ExcelCalcFunction>(StringComparer.OrdinalIgnoreCase);
			// Add throws ArgumentException on a repeated key, so two classes whose Names differ
			// only in case fail here; because BuiltIn is a static field initializer, that failure
			// appears as a TypeInitializationException on first use.
			foreach (ExcelCalcFunction function in functions)
				byName.Add(function.Name, function);

			// The wrapper reads through to byName rather than copying it; since byName is local,
			// nothing else can change the table after this line.
			this.Functions = new ReadOnlyDictionary<string, ExcelCalcFunction>(byName);
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Gets the functions by name, looked up without regard to case.
		/// </summary>
		internal IReadOnlyDictionary<string, ExcelCalcFunction> Functions { get; private set; }

		#endregion //Properties
	}
}
