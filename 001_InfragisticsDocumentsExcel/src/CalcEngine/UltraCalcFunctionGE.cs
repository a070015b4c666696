/*
 * Implements the >= operator. Both operands are popped from the calculation stack, and an error in
 * either is returned, with the left operand checked first. Otherwise the result is whether
 * ExcelCalcValue.CompareTo ranks the left operand at or above the right.
 */
using System;
using Infragistics.Documents.Excel.FormulaUtilities.Tokens;

namespace Infragistics.Documents.Excel.CalcEngine
{
	internal class UltraCalcFunctionGE : BuiltInFunctionBase
	{
		#region Base class overrides

		#region DoesParameterAllowIntermediateResultArray
		
		
		protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
		{
			return true;
		}

		#endregion	//DoesParameterAllowIntermediateResultArray

		#region GetExpectedParameterClass
        
		/// <summary>
		/// Both operands are expected in the value class; other indexes fall back to the base
		/// class.
		/// </summary>
		internal override TokenClass GetExpectedParameterClass(int index)
        {
			if (index == 0 || index == 1)
                return TokenClass.Value;

            return base.GetExpectedParameterClass(index);
        }

		#endregion	//GetExpectedParameterClass

		#region IsOperator

		internal override bool IsOperator
		{
			get { return true; }
		}

		#endregion	//IsOperator

		#region ReturnTokenClass
        
		internal override TokenClass ReturnTokenClass
        {
			get { return TokenClass.Value; }
        }

		#endregion	//ReturnTokenClass

		#region Evaluate
		protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
		{
			// The right operand sits on top of the stack, so it is popped before the left.
			ExcelCalcValue arg2 = numberStack.Pop();
			ExcelCalcValue arg1 = numberStack.Pop();

			// When both operands are errors, the left one's error is the one reported.
			if (arg1.IsError)
				return new ExcelCalcValue(arg1.ToErrorValue());

			if (arg2.IsError)
				return new ExcelCalcValue(arg2.ToErrorValue());

			// compare
			return new ExcelCalcValue(ExcelCalcValue.CompareTo(arg1, arg2) >= 0);
		}
		#endregion	//Evaluate

		#endregion	//Base class overrides

		#region UltraCalcFunctionGE

		/// <summary>
		/// The operator symbol serves as the name; MinArgs and MaxArgs of 2 fix it at two operands.
		/// </summary>
		public override string Name { get { return ">="; } }
		/// <summary>
		/// Minimum number of arguments function expects.
		/// </summary>
		public override int MinArgs { get { return 2; } }

		/// <summary>
		/// Maximum number of arguments function expects.
		/// </summary>
		public override int MaxArgs { get { return 2; } }

		#endregion // UltraCalcFunctionGE
	}

}
