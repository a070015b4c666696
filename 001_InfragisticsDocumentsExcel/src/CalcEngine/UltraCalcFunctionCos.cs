/*
 * Implements COS and ACOS, each popping its single argument from the calculation stack. Both pass
 * an error argument through unchanged and answer #VALUE! when the argument cannot become a number.
 * Otherwise they wrap the result of the matching System.Math call.
 */
using System;
using Infragistics.Documents.Excel.Util;

namespace Infragistics.Documents.Excel.CalcEngine
{
	internal class UltraCalcFunctionCos : BuiltInFunctionBase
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
			ExcelCalcValue arg1 = numberStack.Pop();
			if (arg1.IsError)
				return new ExcelCalcValue(arg1.ToErrorValue());

			double number;
			if (!arg1.ToDouble(out number))
				return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Value));

			// Math.Cos takes the angle in radians, so an argument of 0 gives 1.
			return new ExcelCalcValue(Math.Cos(number));
        }
		#endregion	//Evaluate

		#endregion	//Base class overrides

		#region UltraCalcFunctionCos

		public override string Name { get { return "cos"; } }
		/// <summary>
		/// Minimum number of arguments function expects.
		/// </summary>
		public override int MinArgs { get { return 1; } }

		/// <summary>
		/// Maximum number of arguments function expects.
		/// </summary>
		public override int MaxArgs { get { return 1; } }

		#endregion // UltraCalcFunctionCos
	}

    /// <summary>
    /// ACOS follows the same pop, error and conversion steps as COS; only the final Math call
    /// differs.
    /// </summary>
    internal class UltraCalcFunctionACos : BuiltInFunctionBase
    {
        #region Base class overrides

        #region DoesParameterAllowIntermediateResultArray


        /// <summary>
        /// As for COS, every parameter accepts an intermediate result array.
        /// </summary>
        protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
        {
            return true;
        }

        #endregion	//DoesParameterAllowIntermediateResultArray

        #region Evaluate

        protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
        {
            ExcelCalcValue arg1 = numberStack.Pop();
            if (arg1.IsError)
                return new ExcelCalcValue(arg1.ToErrorValue());

            double number;
            if (!arg1.ToDouble(out number))
                return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Value));

            // Math.Acos answers in radians between 0 and pi, so ACOS(1) gives 0 and ACOS(0) gives
            // about 1.5708.
            return new ExcelCalcValue(Math.Acos(number));
        }
        #endregion	//Evaluate

        #endregion	//Base class overrides

        #region UltraCalcFunctionACos

        /// <summary>
        /// The name registered for the inverse cosine; MinArgs and MaxArgs of 1 keep it to exactly
        /// one argument.
        /// </summary>
        public override string Name { get { return "acos"; } }
        /// <summary>
        /// Minimum number of arguments function expects.
        /// </summary>
        public override int MinArgs { get { return 1; } }

        /// <summary>
        /// Maximum number of arguments function expects.
        /// </summary>
        public override int MaxArgs { get { return 1; } }

        #endregion // UltraCalcFunctionACos
    }
}
