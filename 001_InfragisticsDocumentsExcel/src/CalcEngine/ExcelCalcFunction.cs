/*
 * Defines the base for functions the calc engine runs on an ExcelCalcNumberStack, plus a set of
 * built-in operators and functions. A caller invokes PerformEvaluation, which wraps the call in
 * the stack's before and after hooks. PerformEvaluationInternal then lets the subclass's Evaluate
 * pop its arguments, turns an exception or null into an error value, resets the stack to just
 * below the arguments and pushes one result. Subclasses collect arguments either by popping
 * directly or through GetArguments, which flattens references, arrays and array groups into single
 * values. Return class, parameter classes and volatility come from the matching built-in Excel
 * Function, which is looked up lazily by name.
 */
namespace Infragistics.Documents.Excel.CalcEngine
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Text;
    using Infragistics.Documents.Excel.FormulaUtilities;
    using Infragistics.Documents.Excel.FormulaUtilities.CalcEngine;
    using Infragistics.Documents.Excel.FormulaUtilities.Tokens;
    using System.Globalization;



    /// <summary>
    /// Base of the functions the engine calls. Subclasses supply Name, argument bounds and
    /// Evaluate, while the shared code here handles stack bookkeeping, argument flattening and the
    /// shape of the result.
    /// </summary>
    public abstract class ExcelCalcFunction
    {
        Lazy<Function> equivalentExcelFunction; // resolved when first asked for: the built-in functions are known once all exist

        /// <summary>
        /// Each thread gets its own scratch list, which GetArguments reuses so a call does not
        /// allocate a new one. It is cleared in a finally block so it never carries values into the
        /// next call.
        /// </summary>
        [ThreadStatic]
        private static List<ExcelCalcValue> argumentsListTemp;

        /// <summary>
        /// The constructor also uses this name to find the equivalent Excel function.
        /// </summary>
        public abstract string Name { get; }
        public abstract int MinArgs { get; }
        public abstract int MaxArgs { get; }

        /// <summary>
        /// Subclasses pop their arguments from numberStack and return the result. They need not
        /// leave the stack balanced, because PerformEvaluationInternal resets it afterward, and a
        /// thrown exception is turned into an error value.
        /// </summary>
        protected abstract ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount);

        /// <summary>
        /// Shapes the result before it is pushed. For functions whose return class is Value, any
        /// result that yields an error value is replaced by a value holding only that error.
        /// Reference results are marked as dynamic.
        /// </summary>
        private void OnAfterEvaluationPerformed(ref ExcelCalcValue result)
        {
            if (ReturnTokenClass == TokenClass.Value)
            {
                ExcelCalcErrorValue errorVal = result.ToErrorValue();
                if (errorVal != null)
                    result = new ExcelCalcValue(errorVal);
            }

            if (result.IsReference)
                result.IsDynamicReference = true;
        }

        private void OnAfterFunctionEvaluation(ExcelCalcNumberStack numberStack)
        {
            numberStack.OnAfterFunctionEvaluation();
        }

        /// <summary>
        /// Forwards to the stack so it can track the running function and its argument count;
        /// PerformEvaluation pairs this with OnAfterFunctionEvaluation.
        /// </summary>
        private void OnBeforeFunctionEvaluation(ExcelCalcNumberStack numberStack, int argumentCount)
        {
            numberStack.OnBeforeFunctionEvaluation(this, argumentCount);
        }

        /// <summary>
        /// Gives the equivalent Excel function's return class, or Reference when there is none, as
        /// for operators, which get no lookup in the constructor. The operator subclasses here
        /// override this with Value.
        /// </summary>
        internal virtual TokenClass ReturnTokenClass
        {
            get
            {
                Function equiv = this.GetEquivalentExcelFunction();
                if (equiv == null)
                {
                    return TokenClass.Reference;
                }
                else
                {
                    return equiv.ReturnClass;
                }
            }
        }

        /// <summary>
        /// Tells whether the argument at this position may stay an array of intermediate results.
        /// The base says no, and subclasses opt in.
        /// </summary>
        protected internal virtual bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
        {
            return false;
        }

        /// <summary>
        /// Returns null when the constructor set no lookup (operators) and also when the lookup
        /// itself finds nothing. The Lazy runs the lookup only on the first call.
        /// </summary>
        internal Function GetEquivalentExcelFunction()
        {
            return this.equivalentExcelFunction == null ? null : this.equivalentExcelFunction.Value;
        }

        /// <summary>
        /// Falls back to Reference when no Excel function matches; otherwise the Excel function
        /// decides by index.
        /// </summary>
        internal virtual TokenClass GetExpectedParameterClass(int index)
        {
            Function equiv = this.GetEquivalentExcelFunction();
            if (equiv == null)
            {
                return TokenClass.Reference;
            }
            else
            {
                return equiv.GetExpectedParameterClass(index);
            }
        }

        /// <summary>
        /// Returns the workbook of the formula owner when that owner is a RefBase; any other owner
        /// gives null.
        /// </summary>
        internal static Workbook GetWorkbook(ExcelCalcNumberStack numberStack)
        {
            RefBase rb = numberStack.FormulaOwner as RefBase;
            if (rb != null)
            {
                return rb.Workbook;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Operator subclasses override this to true, which makes the constructor skip the Excel
        /// function lookup.
        /// </summary>
        internal virtual bool IsOperator
        {
            get
            {
                return false;
            }
        }

        internal virtual bool IsSelectorFunction
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The base assumes every argument is dereferenced to its value; subclasses may answer per
        /// index.
        /// </summary>
        internal virtual bool WillParameterBeDereferenced(int parameterIndex)
        {
            return true;
        }

        /// <summary>
        /// Sets up a lazy lookup of the equivalent Excel function for every non-operator; operators
        /// leave the field null. IsOperator and Name are virtual and are read here, so the
        /// overrides run before the derived constructor body.
        /// </summary>
        protected ExcelCalcFunction()
        {
            if (!this.IsOperator)
            {
                string name = this.Name;
                // Upper-casing with the invariant culture is only for the switch, and GetFunction
                // receives the name as written. For example, "errortype" maps to
                // Function.ERROR_TYPE, while "sum" goes to Function.GetFunction("sum").
                switch (name.ToUpper(CultureInfo.InvariantCulture))
                {
                    case "ERRORTYPE":
                        {
                            this.equivalentExcelFunction = new Lazy<Function>(() => Function.ERROR_TYPE);
                            break;
                        }
                    default:
                        {
                            // The lambda captures name, so the lookup happens on first use rather
                            // than here.
                            this.equivalentExcelFunction = new Lazy<Function>(() => Function.GetFunction(name));
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Reports the equivalent function's IsVolatile, and false when there is none.
        /// </summary>
        internal bool IsAlwaysDirty
        {
            get
            {
                Function func = this.GetEquivalentExcelFunction();
                if (func == null)
                {
                    return false;
                }
                else
                {
                    return func.IsVolatile;
                }
            }
        }

        /// <summary>
        /// Entry point for the engine. The after hook runs in a finally block, so the stack's
        /// function tracking is closed even if the internal call throws.
        /// </summary>
        public void PerformEvaluation(ExcelCalcNumberStack numberStack, int argumentCount)
        {
            this.OnBeforeFunctionEvaluation(numberStack, argumentCount);

            try
            {
                this.PerformEvaluationInternal(numberStack, argumentCount);
            }
            finally
            {
                this.OnAfterFunctionEvaluation(numberStack);
            }
        }

        /// <summary>
        /// Runs Evaluate and leaves the stack one result above where the arguments began. Example:
        /// with 5 items and 2 arguments, stackCount is 5, the stack is reset to 3 whatever Evaluate
        /// popped, and the pushed result makes 4.
        /// </summary>
        internal void PerformEvaluationInternal(ExcelCalcNumberStack numberStack, int argumentCount)
        {
            int stackCount = numberStack.Count();
            ExcelCalcValue result;
            try
            {
                result = Evaluate(numberStack, argumentCount);
            }
            catch (Exception ex)
            {
                // The exception becomes the result value, so a failing function yields a value
                // instead of stopping the calculation.
                result = new ExcelCalcValue(ex);
            }
            finally
            {
                // The reset runs in finally so that leftover or over-popped arguments never shift
                // the stack, even when Evaluate throws.
                numberStack.Reset(stackCount - argumentCount);
            }

            if (result == null)
            {
                // A null from Evaluate becomes #N/A, with a message naming the function's class.
                result = new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.NA, Utilities.GetString("Error_NullFunctionResult", this.GetType().Name)));
            }

            this.OnAfterEvaluationPerformed(ref result);

            // Exactly one value is pushed for each evaluation.
            numberStack.Push(result);
        }

        internal static bool PopArrayList(ExcelCalcNumberStack numberStack, int argumentCount, List<double> valueArray, bool ignoreEmptyValues, bool checkForExceptions)
        {
            int stackCount = numberStack.Count();
            ExcelCalcErrorValue exceptionResult = null;
            double arg;
            int i;
            ExcelCalcValue val;
            IExcelCalcReferenceCollection refColl;
            ExcelCalcValue chldVal;
            try
            {
                for (i = 0; i < argumentCount; i++)
                {
                    val = numberStack.Pop();

                    // A range reference is expanded cell by cell, with the same filters applied to
                    // each cell.
                    if (val.IsReference && val.ToReference().IsEnumerable)
                    {
                        refColl = val.ToReference().References;

                        foreach (IExcelCalcReference refChld in refColl)
                        {
                            chldVal = refChld.Value;
                            // text is left out, as the other aggregates leave it out
                            if ((!ignoreEmptyValues || !chldVal.IsNull) && !chldVal.IsString)
                            {
                                if (checkForExceptions && chldVal.IsError)
                                {
                                    exceptionResult = chldVal.ToErrorValue();
                                    return false;
                                }
                                if (!chldVal.ToDouble(out arg))
                                {
                                    exceptionResult = new ExcelCalcErrorValue(ExcelCalcErrorCode.Num);
                                    return false;
                                }
                                valueArray.Add(arg);
                            }
                        }
                    }
                    else
                    {
                        // A single-cell reference is replaced by its value so the checks below see
                        // the cell's content.
                        if (val.IsReference)
                        {
                            val = val.ToReference().Value;
                        }

                        if ((!ignoreEmptyValues || !val.IsNull) && !val.IsString)
                        {
                            if (checkForExceptions && val.IsError)
                            {
                                exceptionResult = val.ToErrorValue();
                                return false;
                            }

                            // Arrays and array groups are walked element by element, with the same
                            // filters as the reference branch.
                            if (val.IsArray || val.IsArrayGroup)
                            {
                                ArrayProxy[] arrayProxies = val.ToArrayProxyGroup();
                                foreach (ArrayProxy arrayProxy in arrayProxies)
                                {
                                    foreach (ExcelCalcValue chld in arrayProxy)
                                    {
                                        if ((!ignoreEmptyValues || !chld.IsNull) && !chld.IsString)
                                        {
                                            if (checkForExceptions && chld.IsError)
                                            {
                                                // the element's error, not the array's (which has none)
                                                exceptionResult = chld.ToErrorValue();
                                                return false;
                                            }
                                            if (!chld.ToDouble(out arg))
                                            {
                                                exceptionResult = new ExcelCalcErrorValue(ExcelCalcErrorCode.Num);
                                                return false;
                                            }
                                            valueArray.Add(arg);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (!val.ToDouble(out arg))
                                {
                                    exceptionResult = new ExcelCalcErrorValue(ExcelCalcErrorCode.Num);
                                    return false;
                                }
                                valueArray.Add(arg);
                            }
                        }
                    }
                }
            }
            finally
            {
                // Runs on every exit, including the early returns, so the stack drops below the
                // arguments before any error is pushed.
                numberStack.Reset(stackCount - argumentCount);
                if (exceptionResult != null)
                {
                    numberStack.Push(new ExcelCalcValue(exceptionResult));
                }
            }

            return true;
        }

        /// <summary>
        /// Flattens the arguments without skipping hidden cells.
        /// </summary>
        protected ExcelCalcValue[] GetArguments(ExcelCalcNumberStack numberStack, int argumentCount, bool skipEmptyValues)
        {
            return this.GetArguments(numberStack, argumentCount, skipEmptyValues, false);
        }

        /// <summary>
        /// Pops argumentCount arguments and returns them flattened in argument order through the
        /// thread's scratch list; error values are kept for the caller to find. Example: SUM(A1:A2,
        /// 5) with A1=1 and A2=2 gives [1, 2, 5]. The stack is not reset here, because
        /// PerformEvaluationInternal does that.
        /// </summary>
        protected ExcelCalcValue[] GetArguments(ExcelCalcNumberStack numberStack, int argumentCount, bool skipEmptyValues, bool skipHiddenCells)
        {
            // A ThreadStatic field starts null on each thread, so each thread creates its list on
            // its first call. The capacity hint comes from that first call only.
            if (argumentsListTemp == null)
            {
                argumentsListTemp = new List<ExcelCalcValue>(argumentCount);
            }
            try
            {
                // the arguments come off the stack last first; they are gathered in argument order so that the
                // leftmost error is the one returned
                ExcelCalcValue[] popped = new ExcelCalcValue[argumentCount];
                // Filling from the end puts the first argument at popped[0].
                for (int i = argumentCount - 1; i >= 0; i--)
                    popped[i] = numberStack.Pop();
                for (int i = 0; i < argumentCount; i++)
                {
                    GetArguments(argumentsListTemp, popped[i], skipEmptyValues, skipHiddenCells);
                }

                // ToArray copies the values out before the finally block clears the shared list.
                return argumentsListTemp.ToArray();
            }
            finally
            {
                argumentsListTemp.Clear();
            }
        }
        /// <summary>
        /// Works like GetArguments but appends into a list the caller owns, without clearing it and
        /// without skipping hidden cells. The popped values are reversed so they land in argument
        /// order.
        /// </summary>
        internal void GetArgumentsInOrder(List<ExcelCalcValue> list, ExcelCalcNumberStack numberStack, int argumentCount, bool skipEmptyValues)
        {
            List<ExcelCalcValue> firstSet = new List<ExcelCalcValue>(argumentCount);
            for (int i = 0; i < argumentCount; i++)
            {
                firstSet.Add(numberStack.Pop());
            }
            firstSet.Reverse();
            for (int i = 0; i < argumentCount; i++)
            {
                GetArguments(list, firstSet[i], skipEmptyValues, false);
            }
        }
        /// <summary>
        /// Flattens one value recursively. An enumerable reference yields each child's value, a
        /// single reference yields its value, and arrays and array groups yield each element; only
        /// plain values are added. Hidden cells are dropped before their value is read, and empty
        /// values only when skipEmptyValues is set.
        /// </summary>
        internal void GetArguments(List<ExcelCalcValue> list, ExcelCalcValue val, bool skipEmptyValues, bool skipHiddenCells)
        {
            if (val.IsReference)
            {
                IExcelCalcReference valref = val.ToReference();
                if (valref.IsEnumerable)
                {
                    foreach (IExcelCalcReference valchldRef in valref.References)
                    {
                        if (!ShouldSkipReference(skipHiddenCells, valchldRef))
                        {
                            GetArguments(list, valchldRef.Value, skipEmptyValues, skipHiddenCells);
                        }
                    }
                }
                else
                {
                    if (ShouldSkipReference(skipHiddenCells, valref))
                    {
                        return;
                    }

                    GetArguments(list, valref.Value, skipEmptyValues, skipHiddenCells);
                }
            }
            else if (val.IsArray)
            {
                GetArguments(list, val.ToArrayProxy(), skipEmptyValues, skipHiddenCells);
            }
            else if (val.IsArrayGroup)
            {
                ArrayProxy[] array = val.ToArrayProxyGroup();
                foreach (ArrayProxy ap in array)
                {
                    GetArguments(list, ap, skipEmptyValues, skipHiddenCells);
                }
            }
            else
            {
                // Errors are added like any other value; only null values can be skipped.
                if (!skipEmptyValues || !val.IsNull)
                    list.Add(val);
            }
        }

        /// <summary>
        /// Walks column by column, top to bottom within each column. Example: a 2x2 array {a,b;c,d}
        /// yields a, c, b, d.
        /// </summary>
        private void GetArguments(List<ExcelCalcValue> list, ArrayProxy array, bool skipEmptyValues, bool skipHiddenCells)
        {
            int rows = array.GetLength(0);
            int cols = array.GetLength(1);
            for (int col = 0; col < cols; col++)
            {
                for (int row = 0; row < rows; row++)
                {
                    GetArguments(list, array[row, col], skipEmptyValues, skipHiddenCells);
                }
            }
        }

        /// <summary>
        /// Skips only references that resolve to a hidden CellCalcReference, and only when
        /// skipHiddenCells is set; other kinds of reference are never skipped.
        /// </summary>
        private static bool ShouldSkipReference(bool skipHiddenCells, IExcelCalcReference reference)
        {
            if (skipHiddenCells)
            {
                CellCalcReference resolvedRef = ExcelCalcEngine.GetResolvedReference(reference) as CellCalcReference;
                if (resolvedRef != null && resolvedRef.IsHidden)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Null values and range references are never dates; otherwise the resolved value must be a
        /// DateTime.
        /// </summary>
        internal static bool IsDateTime(ExcelCalcValue value)
        {
            if (value == null)
                return false;

            if (value.IsReference && value.ToReference().IsEnumerable)
                return false;

            // check the resolved value
            return value.GetResolvedValue(false) is DateTime;
        }

        /// <summary>
        /// Returns a boolean indicating whether the argument at the
        /// given index can be an area reference or an array.
        /// </summary>
        public virtual bool CanParameterBeEnumerable(int parameterIndex)
        {
            return false;
        }

        #region Helper functions
        internal static ExcelCalcValue Add(ExcelCalcValue left, ExcelCalcValue right)
        {
            double l;
            double r;
            if (!left.ToDouble(out l) || !right.ToDouble(out r))
            {
                return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Value));
            }
            return new ExcelCalcValue(l + r);
        }

        /// <summary>
        /// A zero divisor gives #DIV/0!, and the comparison with 0.0 also matches -0.0. Example: 6
        /// / 3 gives 2, while 6 / 0 gives #DIV/0!.
        /// </summary>
        internal static ExcelCalcValue Divide(ExcelCalcValue left, ExcelCalcValue right)
        {
            double l;
            double r;
            if (!left.ToDouble(out l) || !right.ToDouble(out r))
            {
                return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Value));
            }
            if (r == 0.0)
            {
                return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Div));
            }
            return new ExcelCalcValue(l / r);
        }

        internal static ExcelCalcValue Multiply(ExcelCalcValue left, ExcelCalcValue right)
        {
            double l;
            double r;
            if (!left.ToDouble(out l) || !right.ToDouble(out r))
            {
                return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Value));
            }
            return new ExcelCalcValue(l * r);
        }

        internal static ExcelCalcValue Subtract(ExcelCalcValue left, ExcelCalcValue right)
        {
            double l;
            double r;
            if (!left.ToDouble(out l) || !right.ToDouble(out r))
            {
                return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Value));
            }
            return new ExcelCalcValue(l - r);
        }

        #endregion //Helper functions
    }

    /// <summary>
    /// Common base for the built-in functions. Its internal constructor keeps subclasses inside
    /// this assembly.
    /// </summary>
    internal abstract class BuiltInFunctionBase : ExcelCalcFunction
    {
        internal BuiltInFunctionBase()
        { }
    }
    /// <summary>
    /// Base for two-operand operators. It pops the right operand first because it is on top,
    /// returns the left operand's error ahead of the right one's, and passes both to the typed
    /// Evaluate. As an operator it gets no equivalent Excel function, so it supplies its own return
    /// and parameter classes.
    /// </summary>
    internal abstract class UltraCalcBinaryOperatorBase : BuiltInFunctionBase
    {
        protected abstract ExcelCalcValue Evaluate(ExcelCalcValue left, ExcelCalcValue right);

        protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
        {
            return true;
        }

        internal override TokenClass GetExpectedParameterClass(int index)
        {
            // Both operands are taken as values; any other index falls back to the base, which
            // answers Reference for operators.
            if (index == 0 || index == 1)
            {
                return TokenClass.Value;
            }
            else
            {
                return base.GetExpectedParameterClass(index);
            }
        }

        internal override bool IsOperator
        {
            get
            {
                return true;
            }
        }

        internal override TokenClass ReturnTokenClass
        {
            get
            {
                return TokenClass.Value;
            }
        }

        protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
        {
            ExcelCalcValue rightArgumentVal = numberStack.Pop();
            ExcelCalcValue leftArgumentVal = numberStack.Pop();

            // Example: #DIV/0! on the left and #N/A on the right give #DIV/0!.
            if (leftArgumentVal.IsError)
            {
                return new ExcelCalcValue(leftArgumentVal.ToErrorValue());
            }
            else if (rightArgumentVal.IsError)
            {
                return new ExcelCalcValue(rightArgumentVal.ToErrorValue());
            }

            // This is reached only when neither operand is an error, so typed Evaluate overrides
            // need not check for errors.
            return this.Evaluate(leftArgumentVal, rightArgumentVal);
        }

        public override int MinArgs
        {
            get { return 2; }
        }

        public override int MaxArgs
        {
            get { return 2; }
        }
    }
    /// <summary>
    /// AVERAGE over any number of arguments, each of which may be a range or an array.
    /// </summary>
    internal class UltraCalcFunctionAverage : BuiltInFunctionBase
    {
        protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
        {
            // Intermediate arrays are allowed unless the parameter came from a region reference.
            return !isCreatedFromRegionReference;
        }

        protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
        {
            // Empty values are dropped before averaging, so blank cells do not raise the count.
            ExcelCalcValue[] args = this.GetArguments(numberStack, argumentCount, true);
            return EvaluateHelper(args);
        }

        public override bool CanParameterBeEnumerable(int parameterIndex)
        {
            return true;
        }

        internal static ExcelCalcValue EvaluateHelper(IList<ExcelCalcValue> args)
        {
            int count = 0;
            double operand = 0;
            double opValue;
            foreach (ExcelCalcValue val in args)
            {
                if (val != null)
                {
                    if (val.IsError)
                    {
                        return new ExcelCalcValue(val.ToErrorValue());
                    }
                    // strings and booleans are not counted, unlike in sum
                    if (!val.IsString && !val.IsBoolean && val.ToDouble(out opValue))
                    {
                        operand += opValue;
                        count++;
                    }
                }
            }

            // with no number to average, Excel gives #DIV/0! rather than 0/0
            if (count == 0)
                return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Div));

            operand = operand / count;

            return new ExcelCalcValue(operand);
        }

        public override string Name
        {
            get
            {
                return "average";
            }
        }

        public override int MinArgs
        {
            get
            {
                return 1;
            }
        }

        public override int MaxArgs
        {
            get
            {
                return int.MaxValue;
            }
        }
    }


    /// <summary>
    /// SUM over any number of arguments, each of which may be a range or an array.
    /// </summary>
    internal class UltraCalcFunctionSum : BuiltInFunctionBase
    {
        protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
        {
            return !isCreatedFromRegionReference;
        }

        protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
        {
            // Empty values are dropped while flattening.
            ExcelCalcValue[] args = this.GetArguments(numberStack, argumentCount, true);
            return EvaluateHelper(args);
        }

        public override bool CanParameterBeEnumerable(int parameterIndex)
        {
            return true;
        }

        /// <summary>
        /// Adds each non-text value that converts to a number; booleans are not excluded here as
        /// they are in AVERAGE. The first error is returned at once. Example: 2, "x", 4 gives 6,
        /// and with nothing to add the result is 0.
        /// </summary>
        internal static ExcelCalcValue EvaluateHelper(IList<ExcelCalcValue> args)
        {
            double sum = 0;
            double operand;
            foreach (ExcelCalcValue val in args)
            {
                if (val != null)
                {
                    if (val.IsError)
                    {
                        return new ExcelCalcValue(val.ToErrorValue());
                    }

                    if (!val.IsString && val.ToDouble(out operand))
                    {
                        sum = sum + operand;
                    }
                }
            }

            return new ExcelCalcValue(sum);
        }

        public override string Name
        {
            get
            {
                return "sum";
            }
        }

        public override int MinArgs
        {
            get
            {
                return 1;
            }
        }

        public override int MaxArgs
        {
            get
            {
                return int.MaxValue;
            }
        }
    }

    /// <summary>
    /// Unary plus returns its operand unchanged, except that a reference becomes a value holding
    /// what it resolves to. No numeric conversion or error check is done.
    /// </summary>
    internal class UltraCalcFunctionUnaryPlus : BuiltInFunctionBase
    {
        protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
        {
            return true;
        }

        internal override TokenClass GetExpectedParameterClass(int index)
        {
            if (index == 0)
            {
                return TokenClass.Value;
            }
            else
            {
                return base.GetExpectedParameterClass(index);
            }
        }

        internal override bool IsOperator
        {
            get
            {
                return true;
            }
        }

        internal override TokenClass ReturnTokenClass
        {
            get
            {
                return TokenClass.Value;
            }
        }

        protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
        {
            ExcelCalcValue argumentVal = numberStack.Pop();


            if (argumentVal.IsReference)
            {
                argumentVal = new ExcelCalcValue(argumentVal.GetResolvedValue());
            }

            return argumentVal;
        }

        public override string Name
        {
            get
            {
                return "+()";
            }
        }

        public override int MinArgs
        {
            get { return 1; }
        }

        public override int MaxArgs
        {
            get { return 1; }
        }
    }

    internal class UltraCalcFunctionUnaryMinus : BuiltInFunctionBase
    {
        protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
        {
            return true;
        }

        internal override TokenClass GetExpectedParameterClass(int index)
        {
            if (index == 0)
            {
                return TokenClass.Value;
            }
            else
            {
                return base.GetExpectedParameterClass(index);
            }
        }

        internal override bool IsOperator
        {
            get
            {
                return true;
            }
        }

        internal override TokenClass ReturnTokenClass
        {
            get
            {
                // according to Excel, this function always returns a value
                return TokenClass.Value;
            }
        }

        protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
        {
            ExcelCalcValue argumentVal = numberStack.Pop();

            if (argumentVal.IsError)
            {
                return new ExcelCalcValue(argumentVal.ToErrorValue());
            }

            double arg;
            if (!argumentVal.ToDouble(out arg))
            {
                return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Value));
            }
            else
            {
                return new ExcelCalcValue(arg * -1);
            }
        }

        public override string Name
        {
            get
            {
                return "-()";
            }
        }

        public override int MinArgs
        {
            get { return 1; }
        }

        public override int MaxArgs
        {
            get { return 1; }
        }
    }

    /// <summary>
    /// Postfix percent divides by 100, so 50 gives 0.5. Errors pass through, and non-numeric
    /// operands give #VALUE!.
    /// </summary>
    internal class UltraCalcFunctionPercent : BuiltInFunctionBase
    {
        protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
        {
            return true;
        }

        internal override TokenClass GetExpectedParameterClass(int index)
        {
            if (index == 0)
            {
                return TokenClass.Value;
            }
            else
            {
                return base.GetExpectedParameterClass(index);
            }
        }

        internal override bool IsOperator
        {
            get
            {
                return true;
            }
        }

        internal override TokenClass ReturnTokenClass
        {
            get
            {
                // according to Excel, this function always returns a value
                return TokenClass.Value;
            }
        }

        protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
        {
            ExcelCalcValue argumentVal = numberStack.Pop();

            if (argumentVal.IsError)
            {
                return new ExcelCalcValue(argumentVal.ToErrorValue());
            }

            double arg;
            if (!argumentVal.ToDouble(out arg))
            {
                return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Value));
            }
            else
            {
                return new ExcelCalcValue(arg / 100);
            }
        }

        public override string Name
        {
            get
            {
                return "%";
            }
        }

        public override int MinArgs
        {
            get { return 1; }
        }

        public override int MaxArgs
        {
            get { return 1; }
        }
    }

    /// <summary>
    /// The &amp; operator joins the ToString forms of the left and right operands, so "ab" &amp;
    /// "cd" gives "abcd". The left operand's error wins over the right one's.
    /// </summary>
    internal class UltraCalcFunctionConcat : BuiltInFunctionBase
    {
        protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
        {
            return true;
        }

        internal override TokenClass GetExpectedParameterClass(int index)
        {
            if (index == 0 || index == 1)
            {
                return TokenClass.Value;
            }
            else
            {
                return base.GetExpectedParameterClass(index);
            }
        }

        internal override bool IsOperator
        {
            get
            {
                return true;
            }
        }

        internal override TokenClass ReturnTokenClass
        {
            get
            {
                return TokenClass.Value;
            }
        }

        protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
        {
            ExcelCalcValue rightArgumentVal = numberStack.Pop();
            ExcelCalcValue leftArgumentVal = numberStack.Pop();

            if (leftArgumentVal.IsError)
            {
                return new ExcelCalcValue(leftArgumentVal.ToErrorValue());
            }
            else if (rightArgumentVal.IsError)
            {
                return new ExcelCalcValue(rightArgumentVal.ToErrorValue());
            }

            string rightText = rightArgumentVal.ToString();
            string leftText = leftArgumentVal.ToString();

            return new ExcelCalcValue(leftText + rightText);
        }

        public override string Name
        {
            get
            {
                return "&";
            }
        }

        public override int MinArgs
        {
            get { return 2; }
        }

        public override int MaxArgs
        {
            get { return 2; }
        }

    }

    /// <summary>
    /// CONCATENATE pops all arguments last first, then walks the list from its end, which restores
    /// argument order. The first error in argument order is returned. Example: ("a","b","c") pops
    /// c, b, a and appends a, b, c to give "abc".
    /// </summary>
    internal class UltraCalcFunctionConcatenate : BuiltInFunctionBase
    {
        protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
        {
            return true;
        }

        protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
        {
            StringBuilder sb = new StringBuilder();

            List<ExcelCalcValue> args = new List<ExcelCalcValue>();
            for (int i = 0; i < argumentCount; i++)
            {
                args.Add(numberStack.Pop());
            }

            int count = args.Count;
            for (int i = count; i > 0; i--)
            {
                ExcelCalcValue currentValue = args[i - 1];
                if (currentValue.IsError)
                {
                    return new ExcelCalcValue(currentValue.ToErrorValue());
                }
                else
                {
                    sb.Append(currentValue.ToString());
                }
            }

            return new ExcelCalcValue(sb.ToString());
        }

        public override bool CanParameterBeEnumerable(int parameterIndex)
        {
            return true;
        }

        public override string Name
        {
            get
            {
                return "concatenate";
            }
        }

        public override int MinArgs
        {
            get
            {
                return 1;
            }
        }

        public override int MaxArgs
        {
            get
            {
                return int.MaxValue;
            }
        }
    }

    /// <summary>
    /// The = operator compares with ExcelCalcValue.AreValuesEqual after checking the left operand's
    /// error, then the right one's.
    /// </summary>
    internal class UltraCalcFunctionEqual : BuiltInFunctionBase
    {
        protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
        {
            return true;
        }

        internal override TokenClass GetExpectedParameterClass(int index)
        {
            if (index == 0 || index == 1)
            {
                return TokenClass.Value;
            }
            else
            {
                return base.GetExpectedParameterClass(index);
            }
        }

        internal override bool IsOperator
        {
            get
            {
                return true;
            }
        }

        internal override TokenClass ReturnTokenClass
        {
            get
            {
                return TokenClass.Value;
            }
        }

        protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
        {
            ExcelCalcValue rightArgumentVal = numberStack.Pop();
            ExcelCalcValue leftArgumentVal = numberStack.Pop();

            if (leftArgumentVal.IsError)
            {
                return new ExcelCalcValue(leftArgumentVal.ToErrorValue());
            }
            else if (rightArgumentVal.IsError)
            {
                return new ExcelCalcValue(rightArgumentVal.ToErrorValue());
            }

            bool result = ExcelCalcValue.AreValuesEqual(leftArgumentVal, rightArgumentVal);
            return new ExcelCalcValue(result);
        }

        public override string Name
        {
            get
            {
                return "=";
            }
        }

        public override int MinArgs
        {
            get { return 2; }
        }

        public override int MaxArgs
        {
            get { return 2; }
        }
    }
    /// <summary>
    /// The &lt;&gt; operator negates AreValuesEqual, with the same error handling as =.
    /// </summary>
    internal class UltraCalcFunctionNE : BuiltInFunctionBase
    {
        protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
        {
            return true;
        }

        internal override TokenClass GetExpectedParameterClass(int index)
        {
            if (index == 0 || index == 1)
            {
                return TokenClass.Value;
            }
            else
            {
                return base.GetExpectedParameterClass(index);
            }
        }

        internal override bool IsOperator
        {
            get
            {
                return true;
            }
        }

        internal override TokenClass ReturnTokenClass
        {
            get
            {
                return TokenClass.Value;
            }
        }

        protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
        {
            ExcelCalcValue rightArgumentVal = numberStack.Pop();
            ExcelCalcValue leftArgumentVal = numberStack.Pop();

            if (leftArgumentVal.IsError)
            {
                return new ExcelCalcValue(leftArgumentVal.ToErrorValue());
            }
            else if (rightArgumentVal.IsError)
            {
                return new ExcelCalcValue(rightArgumentVal.ToErrorValue());
            }

            bool result = ExcelCalcValue.AreValuesEqual(leftArgumentVal, rightArgumentVal);
            return new ExcelCalcValue(!result);
        }

        public override string Name
        {
            get
            {
                return "<>";
            }
        }

        public override int MinArgs
        {
            get { return 2; }
        }

        public override int MaxArgs
        {
            get { return 2; }
        }
    }
}
