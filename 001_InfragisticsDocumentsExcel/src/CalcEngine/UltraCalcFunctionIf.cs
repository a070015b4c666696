using Infragistics.Documents.Excel.FormulaUtilities;
using Infragistics.Documents.Excel.FormulaUtilities.Tokens;

namespace Infragistics.Documents.Excel.CalcEngine
{
	internal class UltraCalcFunctionIf : BuiltInFunctionBase
	{
		#region Base class overrides

		#region DoesParameterAllowIntermediateResultArray

		
		protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
		{
			return isCreatedFromRegionReference == false;
		}

		#endregion	//DoesParameterAllowIntermediateResultArray

		#region IsSelectorFunction

		internal override bool IsSelectorFunction { get { return true; } }

		#endregion	//IsSelectorFunction

		#region WillParameterBeDereferenced

		internal override bool WillParameterBeDereferenced(int parameterIndex)
		{
			// if - short-circuiting. We shouldn't booleanize the then and else parameters as
			// they may be causing unnecessary calculations. It might not be a problem if the
			// we are static chained but an unnecessary calculations will be a problem in a
			// dynamically chained environment so don't dereference them.
			if (parameterIndex == 1 || parameterIndex == 2)
				return false;

			return true;
		}

		#endregion //WillParameterBeDereferenced

		#region Evaluate
		protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
		{
			ExcelCalcValue arg3 = null;

			if (argumentCount == 3)
				arg3 = numberStack.Pop();

			ExcelCalcValue arg2 = numberStack.Pop();
			ExcelCalcValue arg1 = numberStack.Pop();

			if ( arg1.IsError )
				return new ExcelCalcValue( arg1.ToErrorValue( ) );

			if (arg1.ToBoolean())
				return arg2;
			else if (arg3 != null)
				return arg3;
			else
				return new ExcelCalcValue(false);
		}
		#endregion	//Evaluate

		#endregion	//Base class overrides

		#region UltraCalcFunctionIf

		public override string Name { get { return "if"; } }
		/// <summary>
		/// Minimum number of arguments function expects.
		/// </summary>
		public override int MinArgs { get { return 2; } }

		/// <summary>
		/// Maximum number of arguments function expects.
		/// </summary>
		public override int MaxArgs { get { return 3; } }

		#endregion // UltraCalcFunctionIf
	}
}
