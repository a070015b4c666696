/*
 * Implements TRUNC, dropping digits toward zero. An optional digit count, default 0, is popped
 * before the number; errors pass through, and a number that cannot be converted gives #VALUE!. The
 * number is scaled by 10 to the digit count, taken to its displayed digits, cut toward zero and
 * scaled back.
 */
using System;

namespace Infragistics.Documents.Excel.CalcEngine
{
	internal class UltraCalcFunctionTrunc : BuiltInFunctionBase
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
			int numDecimals = 0;
			if (argumentCount == 2)
			{
				ExcelCalcValue arg2 = numberStack.Pop();
				if (arg2.IsError)
					return new ExcelCalcValue(arg2.ToErrorValue());

				numDecimals = arg2.ToInt32();
			}

			double number;
			ExcelCalcValue arg1 = numberStack.Pop();
			if (arg1.IsError)
				return new ExcelCalcValue(arg1.ToErrorValue());

			if (!arg1.ToDouble(out number))
				return new ExcelCalcValue( new ExcelCalcErrorValue(ExcelCalcErrorCode.Value));

			// A negative digit count gives a fraction here, so digits left of the decimal point
			// are dropped.
			double powerOf10 = Math.Pow(10, numDecimals);

			// taken to the digits Excel shows first, as ROUND does: 4.35 * 100 is 434.99999999999994
			double returnValue = MathUtilities.RoundToExcelDisplayValue(number * powerOf10);
			// Floor for non-negative values and Ceiling for negative ones both move toward zero:
			// TRUNC(-4.37, 1) scales to -43.7, Ceiling gives -43, and dividing by 10 leaves -4.3.
			returnValue = (returnValue >= 0 ? Math.Floor(returnValue) : Math.Ceiling(returnValue)) / powerOf10;
			return new ExcelCalcValue( returnValue );
        }
		#endregion	//Evaluate

		#endregion	//Base class overrides

		#region UltraCalcFunctionTrunc

		public override string Name { get { return "trunc"; } }
		/// <summary>
		/// Minimum number of arguments function expects.
		/// </summary>
		public override int MinArgs { get { return 1; } }

		/// <summary>
		/// Maximum number of arguments function expects.
		/// </summary>
		public override int MaxArgs { get { return 2; } }

		#endregion // UltraCalcFunctionTrunc
	}
}
