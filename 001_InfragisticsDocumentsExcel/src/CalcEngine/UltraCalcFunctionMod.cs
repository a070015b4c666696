/*
 * Implements MOD. The divisor and then the number are popped, and errors are passed through with
 * the number's checked first. #VALUE! answers a value that cannot become a number, and #DIV/0!
 * answers a zero divisor. The C# remainder is then shifted so its sign follows the divisor.
 */
using System;

namespace Infragistics.Documents.Excel.CalcEngine
{
	internal class UltraCalcFunctionMod : BuiltInFunctionBase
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
			ExcelCalcValue arg2 = numberStack.Pop();
			ExcelCalcValue arg1 = numberStack.Pop();

			if (arg1.IsError)
				return new ExcelCalcValue(arg1.ToErrorValue());
			if (arg2.IsError)
				return new ExcelCalcValue(arg2.ToErrorValue());

			double divisor;
			double number;
			if (!arg2.ToDouble(out divisor) || !arg1.ToDouble(out number))
				return new ExcelCalcValue( new ExcelCalcErrorValue(ExcelCalcErrorCode.Value));

			// Checked before the remainder, since number % 0 in C# would give NaN instead of an
			// error.
			if ( divisor == 0 )
				return new ExcelCalcValue( new ExcelCalcErrorValue(ExcelCalcErrorCode.Div));

			double returnValue = number % divisor;
			// The C# % operator keeps the dividend's sign: MOD(5,-3) first gives 2, whose sign
			// differs from -3, so -3 is added for -1; a zero remainder is never shifted.
			int returnSign = Math.Sign(returnValue);
			// the result takes the divisor's sign: n - d*INT(n/d), so MOD(-1,3) is 2
			if (returnSign != 0 && returnSign != Math.Sign(divisor))
				returnValue += divisor;

			return new ExcelCalcValue( returnValue );
        }
		#endregion	//Evaluate

		#endregion	//Base class overrides

		#region UltraCalcFunctionMod

		public override string Name { get { return "mod"; } }
		/// <summary>
		/// Minimum number of arguments function expects.
		/// </summary>
		public override int MinArgs { get { return 2; } }

		/// <summary>
		/// Maximum number of arguments function expects.
		/// </summary>
		public override int MaxArgs { get { return 2; } }

		#endregion // UltraCalcFunctionMod
	}
}
