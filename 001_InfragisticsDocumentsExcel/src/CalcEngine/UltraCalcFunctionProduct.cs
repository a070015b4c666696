using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel.CalcEngine
{
	internal class UltraCalcFunctionProduct : BuiltInFunctionBase
	{
		#region Base class overrides

		#region DoesParameterAllowIntermediateResultArray
		
		
		protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
		{
			return isCreatedFromRegionReference == false;
		}

		#endregion	//DoesParameterAllowIntermediateResultArray

		#region Evaluate

		protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
		{
			// Get arguments from stack
			ExcelCalcValue[] args = GetArguments(numberStack, argumentCount, true);

			return EvaluateHelper(args);
		}
		#endregion	//Evaluate

		#region CanParameterBeEnumerable

		public override bool CanParameterBeEnumerable(int parameterIndex)
		{
			return true;
		}
		#endregion	//CanParameterBeEnumerable

		#endregion	//Base class overrides

		#region EvaluateHelper

		internal static ExcelCalcValue EvaluateHelper(IList<ExcelCalcValue>/*!*/ args)
		{
			// We init this to '1' because we want the
			// product to be the multiple of all the
			// other arguments.  Technically according
			// to the specs present on excel, this isn't
			// the right behavior - they think product should
			// return 0 if there are no arguments.  They also think
			// that it should return 1 is all the arguments are 0 or null.
			//
			// We could be very correct and set a flag if all the
			// arguments are 0 or null, and not set a flag if that
			// naturally occurs, but in the interest of speed we'll
			// not do that.
			double result = 1;

			double value;
			foreach (ExcelCalcValue arg in args)
			{
				if (arg == null)
					continue;

				// First, see if this is an error, in which case return the error.
				if (arg.IsError)
					return new ExcelCalcValue(arg.ToErrorValue());

				if (arg.IsString)
					continue;

				if (arg.ToDouble(out value))
					result *= value;
			}

			return new ExcelCalcValue(result);
		}
		#endregion	//EvaluateHelper

		#region UltraCalcFunctionProduct

		public override string Name { get { return "product"; } }
		/// <summary>
		/// Minimum number of arguments function expects.
		/// </summary>
		public override int MinArgs { get { return 1; } }

		/// <summary>
		/// Maximum number of arguments function expects.
		/// </summary>
		public override int MaxArgs { get { return Int32.MaxValue; } }

		#endregion // UltraCalcFunctionProduct
	}
}
