using Infragistics.Documents.Excel.CalcEngine;
using Infragistics.Documents.Excel.FormulaUtilities.Tokens;

namespace Infragistics.Documents.Excel.FormulaUtilities
{
	/// <summary>
	/// The Excel function a calc function stands for: one for each built-in function, found by its name in
	/// <see cref="Workbook.BuiltInFunctions"/>. A built-in returns a value, except a selector function (IF), which returns
	/// one of its arguments as it is and so may return a reference. Every parameter expects a value; no function is volatile.
	/// </summary>
	internal class Function
	{
		// ERROR.TYPE is not among the built-in functions.
		public static readonly Function ERROR_TYPE = null;

		private readonly TokenClass returnClass;

		private Function(TokenClass returnClass)
		{
			this.returnClass = returnClass;
		}

		public bool IsVolatile
		{
			get { return false; }
		}

		public TokenClass ReturnClass
		{
			get { return this.returnClass; }
		}

		/// <summary>
		/// The built-in function of that name (without regard to case), or null: a user's own function has none.
		/// </summary>
		public static Function GetFunction(string name)
		{
			ExcelCalcFunction function;
			if (UltraCalcFunctionFactory.BuiltIn.Functions.TryGetValue(name, out function) == false)
				return null;

			return new Function(function.IsSelectorFunction ? TokenClass.Reference : TokenClass.Value);
		}

		public TokenClass GetExpectedParameterClass(int index)
		{
			return TokenClass.Value;
		}
	}
}
