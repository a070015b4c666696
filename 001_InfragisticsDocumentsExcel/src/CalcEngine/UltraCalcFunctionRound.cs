/*
 * Implements ROUND. The optional style argument, the digit count and the number are popped in that
 * order. Errors pass through, non-numeric inputs give #VALUE!, a style outside 0 to 1 gives #NUM!,
 * and the number is taken to its displayed digits before rounding. The static Round overloads do
 * the work: style 0 rounds midpoints away from zero, and style 1 uses Math.Round, which rounds
 * halves to even.
 */
using System;
using Infragistics.Documents.Excel.Util;

namespace Infragistics.Documents.Excel.CalcEngine
{
	internal class UltraCalcFunctionRound : BuiltInFunctionBase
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
			ExcelCalcValue roundStyleArg;
			if (argumentCount == 3)
				roundStyleArg = numberStack.Pop();
			else
				roundStyleArg = null;

			ExcelCalcValue powerArg = numberStack.Pop();
			ExcelCalcValue numberArg = numberStack.Pop();

			// Errors are checked digit count first, then number, then style, so that order decides
			// which error is reported when several are present.
			if (powerArg.IsError)
				return new ExcelCalcValue(powerArg.ToErrorValue());

			if (numberArg.IsError)
				return new ExcelCalcValue(numberArg.ToErrorValue());

			if (roundStyleArg != null && roundStyleArg.IsError)
				return new ExcelCalcValue(roundStyleArg.ToErrorValue());

			double power;
			if (!powerArg.ToDouble(out power))
				return new ExcelCalcValue(new ExcelCalcErrorValue( ExcelCalcErrorCode.Value ));

			double number;
			if (!numberArg.ToDouble(out number))
				return new ExcelCalcValue(new ExcelCalcErrorValue( ExcelCalcErrorCode.Value ));

			number = MathUtilities.RoundToExcelDisplayValue( number );

			double roundStyle = 0;
			if (roundStyleArg != null)
			{
				if (!roundStyleArg.ToDouble(out roundStyle))
					return new ExcelCalcValue(new ExcelCalcErrorValue( ExcelCalcErrorCode.Value ));

				// The cast truncates toward zero, so a style of 1.9 counts as 1 and -0.5 counts as
				// 0.
				if ((int)roundStyle < 0 || (int)roundStyle > 1)
					return new ExcelCalcValue(new ExcelCalcErrorValue( ExcelCalcErrorCode.Num ));
			}

            // The digit count is truncated the same way, so a count of 1.8 rounds to one decimal
            // place.
            return new ExcelCalcValue( Round( number, (int)power, (int)roundStyle ) );
        }
		#endregion	//Evaluate

		#endregion	//Base class overrides

		#region UltraCalcFunctionRound
		   
		public override string Name { get { return "round"; } }
		/// <summary>
		/// Minimum number of arguments function expects.
		/// </summary>
		public override int MinArgs { get { return 2; } }

		/// <summary>
		/// Maximum number of arguments function expects.
		/// </summary>
		public override int MaxArgs { get { return 2; } }

		#endregion // UltraCalcFunctionRound
		
		#region Round

		internal static double Round( double number, int power )
		{
			return Round( number, power, 0 );
		}

		internal static double Round( double number, int power, int roundStyle )
		{
			if ( 0 == roundStyle )
			{
				return MathUtilities.MidpointRoundingAwayFromZero( number, power );
			}

			// Bank's rounding is same as normal Math.Round bankers rounding except that
			// bankers rounding only round in the even direction for values that end
			// with 5. Here we handle that by first rounding the specified value.
			// 
			if ( power <= 15 )
				return Math.Round( number, power );

			// Above 15 digits the value is scaled by 10 to that power, taken to its displayed
			// digits, rounded to a whole number and scaled back.
			double p = Math.Pow( 10, power );
			double valueRounded = MathUtilities.RoundToExcelDisplayValue( number * p );
			return Math.Round( valueRounded ) / p;
		}
		#endregion //Round
	}
}
