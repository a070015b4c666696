/*
 * Implements NOT. The single argument is popped and an error is returned unchanged; any other
 * value is turned into a boolean and negated.
 */
namespace Infragistics.Documents.Excel.CalcEngine
{
	internal class UltraCalcFunctionNot : BuiltInFunctionBase
	{
		#region Base class overrides

		#region DoesParameterAllowIntermediateResultArray

		
		/// <summary>
		/// A parameter built from a region reference refuses an intermediate result array; any
		/// other parameter accepts one.
		/// </summary>
		protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
		{
			// #not
			if (isCreatedFromRegionReference)
				return false;

			return true;
		}
		#endregion	//DoesParameterAllowIntermediateResultArray

		#region Evaluate
        
		protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
        {
			ExcelCalcValue arg1 = numberStack.Pop();

			if (arg1.IsError)
				return new ExcelCalcValue(arg1.ToErrorValue());

			// NOT(0) gives true and NOT(1) gives false, following the argument's boolean
			// conversion.
			return new ExcelCalcValue(!arg1.ToBoolean());
        }
		#endregion	//Evaluate

		#endregion	//Base class overrides

		#region UltraCalcFunctionNot

		public override string Name { get { return "not"; } }
		/// <summary>
		/// Minimum number of arguments function expects.
		/// </summary>
		public override int MinArgs { get { return 1; } }

		/// <summary>
		/// Maximum number of arguments function expects.
		/// </summary>
		public override int MaxArgs { get { return 1; } }

		#endregion // UltraCalcFunctionNot
	}
}
