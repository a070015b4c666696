using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel.CalcEngine
{
	internal class UltraCalcFunctionMin : BuiltInFunctionBase
	{
		#region Base class overrides

		#region DoesParameterAllowIntermediateResultArray
		
		
		protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
		{
			// #list
			if (isCreatedFromRegionReference)
				return false;

			return true;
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
			bool foundValue = false;	
			double returnValue = 0;
			double value = 0;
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
				{
					// Determine if the number that we are evaluating is less than our
					// minimum value, in which case we replace it.
					// we don't yet have a smallest value
					// this value is the smallest so it becomes the smallest value
					if (!foundValue || value < returnValue)
						returnValue = value;

					foundValue = true;
				}
			}

			return new ExcelCalcValue( returnValue );
		}
		#endregion	//EvaluateHelper

		#region UltraCalcFunctionMin

		public override string Name { get { return "min"; } }
		/// <summary>
		/// Minimum number of arguments function expects.
		/// </summary>
		public override int MinArgs { get { return 1; } }

		/// <summary>
		/// Maximum number of arguments function expects.
		/// </summary>
		public override int MaxArgs { get { return Int32.MaxValue; } }

		#endregion // UltraCalcFunctionMin
	}
}
