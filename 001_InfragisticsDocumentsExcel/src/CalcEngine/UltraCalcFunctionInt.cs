using System;

namespace Infragistics.Documents.Excel.CalcEngine
{
	internal class UltraCalcFunctionInt : BuiltInFunctionBase
	{
		#region Base class overrides

		#region DoesParameterAllowIntermediateResultArray
		
		
		protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
		{
			return true;
		}

		#endregion	//DoesParameterAllowIntermediateResultArray

		#region Evaluate
		protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
		{
			// to the digits Excel shows, as a decimal would take it; kept a double: neither an int nor a decimal holds INT(1E30)
			double arg1 = MathUtilities.RoundToExcelDisplayValue(numberStack.Pop().ToDouble());

			return new ExcelCalcValue(
			   Math.Floor(arg1));
		}
		#endregion	//Evaluate

		#endregion	//Base class overrides

		#region UltraCalcFunctionInt

		public override string Name { get { return "int"; } }
		/// <summary>
		/// Minimum number of arguments function expects.
		/// </summary>
		public override int MinArgs { get { return 1; } }

		/// <summary>
		/// Maximum number of arguments function expects.
		/// </summary>
		public override int MaxArgs { get { return 1; } }

		#endregion // UltraCalcFunctionInt
	}
}
