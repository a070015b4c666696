using System.Collections.Generic;
using Infragistics.Documents.Excel.CalcEngine;

namespace Infragistics.Documents.Excel
{
	public partial class Workbook
	{
		#region BuiltInFunctions

		/// <summary>
		/// Gets the built-in functions and operators, by name (looked up without regard to case), for example "sum", "date" or "&amp;".
		/// </summary>
		/// <remarks>
		/// <p class="body">Each one evaluates through <see cref="ExcelCalcFunction.PerformEvaluation"/>: push the arguments from left
		/// to right on an <see cref="ExcelCalcNumberStack"/>, call it with their count, then pop the result.</p>
		/// </remarks>
		public static IReadOnlyDictionary<string, ExcelCalcFunction> BuiltInFunctions
		{
			get { return UltraCalcFunctionFactory.BuiltIn.Functions; }
		}

		#endregion //BuiltInFunctions

		#region BuiltInFunctionNames

		/// <summary>
		/// Gets the names of the built-in functions and operators.
		/// </summary>
		public static IEnumerable<string> BuiltInFunctionNames
		{
			get { return UltraCalcFunctionFactory.BuiltIn.Functions.Keys; }
		}

		#endregion //BuiltInFunctionNames
	}
}
