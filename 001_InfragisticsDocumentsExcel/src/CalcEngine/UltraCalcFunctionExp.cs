/*
 * Implements EXP. The single argument is popped from the calculation stack and, unless it is an
 * error or cannot become a number, is used as the power of e.
 */
using System;
using Infragistics.Documents.Excel.Util;

namespace Infragistics.Documents.Excel.CalcEngine
{
	internal class UltraCalcFunctionExp : BuiltInFunctionBase
	{
		#region Base class overrides

		#region DoesParameterAllowIntermediateResultArray

		
		/// <summary>
		/// Every parameter accepts an intermediate result array, whether or not it came from a
		/// region reference.
		/// </summary>
		protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
		{
			return true;
		}

		#endregion	//DoesParameterAllowIntermediateResultArray

		#region Evaluate
        
		protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
        {
			// Get arguments from stack
			ExcelCalcValue arg1 = numberStack.Pop();

			if (arg1.IsError)
				return new ExcelCalcValue(arg1.ToErrorValue());

			double number;
			if (!arg1.ToDouble(out number))
				return new ExcelCalcValue( new ExcelCalcErrorValue(ExcelCalcErrorCode.Value));

			double returnValue = Math.Exp(number);

			// Math.Exp overflows to positive infinity for arguments above about 709.78, and that
			// is reported as #NUM! instead of an infinite value; a very negative argument just
			// underflows to 0.
			if (double.IsInfinity(returnValue))
				return new ExcelCalcValue( new ExcelCalcErrorValue(ExcelCalcErrorCode.Num) );
			else
				return new ExcelCalcValue( returnValue );
        }
		#endregion	//Evaluate

		#endregion	//Base class overrides

		#region UltraCalcFunctionExp

		public override string Name { get { return "exp"; } }
		/// <summary>
		/// Minimum number of arguments function expects.
		/// </summary>
		public override int MinArgs { get { return 1; } }

		/// <summary>
		/// Maximum number of arguments function expects.
		/// </summary>
		public override int MaxArgs { get { return 1; } }

		#endregion // UltraCalcFunctionExp
	}
}
