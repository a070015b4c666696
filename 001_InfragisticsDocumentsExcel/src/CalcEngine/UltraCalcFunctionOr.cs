/*
 * Implements OR over any number of arguments, which may be enumerated into their items before the
 * loop. An error item returns that error. Otherwise the result is true if any item converts to
 * true, and #VALUE! if no item converts at all.
 */
using System;

namespace Infragistics.Documents.Excel.CalcEngine
{
	internal class UltraCalcFunctionOr : BuiltInFunctionBase
	{
		#region Base class overrides

		#region DoesParameterAllowIntermediateResultArray
		
		
		/// <summary>
		/// Parameters built from a region reference refuse an intermediate result array; every
		/// other parameter accepts one.
		/// </summary>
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
			bool returnValue = false;
			bool evaluated = false;

			// Or function is array function, so retrieve arguments that can be enumarated as list\array\reference.
			ExcelCalcValue[] args = GetArguments(numberStack, argumentCount, true);

			// There is no early exit on a true item, so an error further on is still returned;
			// OR(0, 1) gives true.
			foreach (ExcelCalcValue arg in args)
			{
				if ( arg.IsError )
					return new ExcelCalcValue( arg.ToErrorValue( ) );

				try
				{
					// An item whose conversion throws is skipped and leaves evaluated unchanged.
					if (arg.ToBoolean())
						returnValue = true;
					evaluated = true;
				}
				catch
				{
				}
			}

			if (evaluated)
				return new ExcelCalcValue(returnValue);

			return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Value));
		}
		#endregion	//Evaluate

		#region CanParameterBeEnumerable

		public override bool CanParameterBeEnumerable(int parameterIndex)
		{
			return true;
		}

		#endregion	// CanParameterBeEnumerable

		#endregion	//Base class overrides

		#region UltraCalcFunctionOr

		public override string Name { get { return "or"; } }
		/// <summary>
		/// Minimum number of arguments function expects.
		/// </summary>
		public override int MinArgs { get { return 1; } }

		/// <summary>
		/// Maximum number of arguments function expects.
		/// </summary>
		public override int MaxArgs { get { return Int32.MaxValue; } }

		#endregion // UltraCalcFunctionOr
	}
}
