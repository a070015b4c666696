using System;
using System.Collections.Generic;


namespace Infragistics.Documents.Core
{
    /// <summary>
    /// Provides helpers to simplify asynchronous code.
    /// </summary>    
    internal static class Async
    {
        #region For
        /// <summary>
        /// Executes a statement for each index, starting at an initial value, ending at an exclusive maximum value, and adding a increment amount after each iteration.
        /// </summary>
        /// <param name="initialValue">The value of the first index passed to statement.</param>
        /// <param name="exclusiveMax">The exclusive maximum index that may be passed to statement.</param>
        /// <param name="increment">The value to add to the index after each iteration.</param>
        /// <param name="statement">The statement executed for each index.</param>
        /// <returns>A <see cref="WorkItem"/> that represents the entire iteration.</returns>
        public static WorkItem For(int initialValue, int exclusiveMax, int increment, Func<int, WorkItem> statement)
        {
            return new ForHelper(initialValue, exclusiveMax, increment, statement).Execute();
        }
        #endregion For

        #region ForSlice
        /// <summary>
        /// Executes a statement for each index, starting at an initial value, ending at an exclusive maximum value, and adding a increment amount after each iteration.
        /// </summary>
        /// <param name="initialValue">The value of the first index passed to statement.</param>
        /// <param name="exclusiveMax">The exclusive maximum index that may be passed to statement.</param>
        /// <param name="increment">The value to add to the index after each iteration.</param>
        /// <param name="statement">The statement executed for each index, returns false to break iteration.</param>
        /// <returns>A <see cref="WorkItem"/> that represents the entire iteration.</returns>
        public static WorkItem ForSlice(int initialValue, int exclusiveMax, int increment, Func<int, bool> statement)
        {
            return new ForSliceHelper(initialValue, exclusiveMax, increment, statement).Execute();
        }
        #endregion ForSlice

        #region ForEach
        /// <summary>
        /// Executes a statement for each item in a collection.
        /// </summary>
        /// <param name="collection">The collection to enumerate.</param>
        /// <param name="itemAction">The statement executed for each item in the collection.</param>
        /// <returns>A <see cref="WorkItem"/> that represents the entire iteration.</returns>
        public static WorkItem ForEach<T>(IEnumerable<T> collection, Func<T, WorkItem> itemAction)
        {
            return new ForEachHelper<T>(collection.GetEnumerator(), itemAction).Execute();
        }
        #endregion ForEach

        #region ForEachSlice
        /// <summary>
        /// Executes a statement for each item in a collection.
        /// </summary>
        /// <param name="collection">The collection to enumerate.</param>
        /// <param name="itemAction">The statement executed for each index, returns false to break iteration.</param>
        /// <returns>A <see cref="WorkItem"/> that represents the entire iteration.</returns>
        public static WorkItem ForEachSlice<T>(IEnumerable<T> collection, Func<T, bool> itemAction)
        {
            return new ForEachSliceHelper<T>(collection.GetEnumerator(), itemAction).Execute();
        }
        #endregion ForEachSlice

        #region If
        /// <summary>
        /// Executes a statement if a condition is true, and optionally executes a different statement if the condition is false.
        /// </summary>
        /// <param name="condition">Boolean to evaluate, determines which statement is executed.</param>
        /// <param name="statement">Statement to evaluate if condition is true.</param>
        /// <param name="elseStatement">Statement to evaluate if condition is not true.</param>
        /// <returns>A <see cref="WorkItem"/> that represents the resulting execution.</returns>
        public static WorkItem If(bool condition, Func<WorkItem> statement, Func<WorkItem> elseStatement = null)
        {
            if (condition)
                return statement();

            if (elseStatement != null)
                return elseStatement();

            return null;
        }
        #endregion If

        #region Try
        /// <summary>
        /// Executes a statement and and then executes one or more other statements after the statement, regardless of throwing an unhandled exception.
        /// </summary>
        /// <param name="try">Statement to execute.</param>
        /// <param name="finally">A statement block that is executed after the try block statement, regardless of how the control exits the statement.</param>
        /// <returns>A <see cref="WorkItem"/> that represents the entire operation.</returns>
        public static WorkItem Try(Func<WorkItem> @try, Action @finally)
        {
            try
            {
                return @try().Finally(@finally);
            }
            catch
            {
                @finally();
                throw;
            }
        }

        /// <summary>
        /// Executes a statement that returns a value and and then executes one or more other statements after the statement, regardless of throwing an unhandled exception.
        /// </summary>
        /// <param name="try">Statement to execute, returning a value.</param>
        /// <param name="finally">A statement block that is executed after the try block statement, regardless of how the control exits the statement.</param>
        /// <returns>A <see cref="WorkItem"/> that represents the entire operation.</returns>
        public static WorkItem<TResult> Try<TResult>(Func<WorkItem<TResult>> @try, Action @finally)
        {
            try
            {
                TResult result = default(TResult);
                return @try().Then<TResult>(t => result = t.GetResult()).Finally(@finally).Then<TResult>(() => result);
            }
            catch
            {
                @finally();
                throw;
            }
        }
        #endregion Try

        #region Try: Catch, one Finally (optional)
        /// <summary>
        /// Executes a statement and handles exceptions of a given type, regardless of one or more other statements after he attempt statement.
        /// </summary>
        /// <typeparam name="TException">The exception type to catch.</typeparam>
        /// <param name="try">Statement to execute.</param>
        /// <param name="catch">Statement to execute when exception is of type TException.</param>
        /// <param name="finally">A statement block that is executed after the try or catch blocks, regardless of how the control exits the statement.</param>
        /// <returns>A <see cref="WorkItem"/> that represents the entire operation.</returns>
        public static WorkItem Try<TException>(Func<WorkItem> @try, Action<TException> @catch, Action @finally = null) where TException : Exception
        {
            try
            {
                return @try().Catch<TException>(@catch).Finally(@finally);
            }
            catch (Exception e)
            {
                try
                {
                    var e1 = e as TException;
                    if (e1 != null)
                    {
                        @catch(e1);
                        return null;
                    }

                    throw;
                }
                finally
                {
                    if (@finally != null)
                    {
                        var call = @finally;
                        @finally = null;
                        call();
                    }
                }
            }
        }

        /// <summary>
        /// Executes a statement and handles exceptions of a given type, regardless of one or more other statements after he attempt statement.
        /// </summary>
        /// <typeparam name="TResult">The return value of the statement.</typeparam>
        /// <typeparam name="TException">The exception type to catch.</typeparam>
        /// <param name="try">Statement to execute.</param>
        /// <param name="catch">Statement to execute when exception is of type TException.</param>
        /// <param name="finally">A statement block that is executed after the try or catch blocks, regardless of how the control exits the statement.</param>
        /// <returns>A <see cref="WorkItem"/> that represents the entire operation.</returns>
        public static WorkItem<TResult> Try<TException, TResult>(Func<WorkItem<TResult>> @try, Action<TException> @catch, Action @finally = null) where TException : Exception
        {
            try
            {
                TResult result = default(TResult);
                return @try().Then<TResult>(t => result = t.GetResult()).Catch<TException>(@catch).Finally(@finally).Then<TResult>(() => result);
            }
            catch (Exception e)
            {
                try
                {
                    var e1 = e as TException;
                    if (e1 != null)
                    {
                        @catch(e1);
                        return null;
                    }

                    throw;
                }
                finally
                {
                    if (@finally != null)
                    {
                        var call = @finally;
                        @finally = null;
                        call();
                    }
                }
            }
        }
        #endregion Try: Catch, one Finally (optional)

        #region Try: Catch, Catch or Finally
        /// <summary>
        /// Executes a statement and handles exceptions of a given type, regardless of one or more other statements after he attempt statement.
        /// </summary>
        /// <typeparam name="TException1">The frist exception type to catch.</typeparam>
        /// <typeparam name="TException2">The second exception type to catch.</typeparam>
        /// <param name="try">Statement to execute.</param>
        /// <param name="catch1">Statement to execute when exception is of type TException1.</param>
        /// <param name="catch2">Statement to execute when exception is of type TException2.</param>
        /// <param name="finally">A statement block that is executed after the try or catch blocks, regardless of how the control exits the statement.</param>
        /// <returns>A <see cref="WorkItem"/> that represents the entire operation.</returns>
        public static WorkItem Try<TException1, TException2>(Func<WorkItem> @try, Action<TException1> catch1, Action<TException2> catch2, Action @finally = null)
               where TException1 : Exception
               where TException2 : Exception
        {
            try
            {
                return @try().Catch<TException1>(catch1).Catch<TException2>(catch2, isSubsequentCatch: true).Finally(@finally);
            }
            catch (Exception e)
            {
                try
                {
                    var e1 = e as TException1;
                    if (e1 != null)
                    {
                        catch1(e1);
                        return null;
                    }

                    var e2 = e as TException2;
                    if (e2 != null)
                    {
                        catch2(e2);
                        return null;
                    }

                    throw;
                }
                finally
                {
                    if (@finally != null)
                    {
                        var call = @finally;
                        @finally = null;
                        call();
                    }
                }
            }            
        }
        #endregion Try: Catch, Catch or Finally

        #region Try: Catch, Catch, Catch (optional) or Finally
        /// <summary>
        /// Executes a statement and handles exceptions of a given type, regardless of one or more other statements after he attempt statement.
        /// </summary>
        /// <typeparam name="TException1">The frist exception type to catch.</typeparam>
        /// <typeparam name="TException2">The second exception type to catch.</typeparam>
        /// <typeparam name="TException3">The third exception type to catch.</typeparam>
        /// <param name="try">Statement to execute.</param>
        /// <param name="catch1">Statement to execute when exception is of type TException1.</param>
        /// <param name="catch2">Statement to execute when exception is of type TException2.</param>
        /// <param name="catch3">Statement to execute when exception is of type TException3.</param>
        /// <param name="finally">A statement block that is executed after the try or catch blocks, regardless of how the control exits the statement.</param>
        /// <returns>A <see cref="WorkItem"/> that represents the entire operation.</returns>
        public static WorkItem Try<TException1, TException2, TException3>(Func<WorkItem> @try, Action<TException1> catch1, Action<TException2> catch2, Action<TException3> catch3, Action @finally = null)
               where TException1 : Exception
               where TException2 : Exception
               where TException3 : Exception
        {
            try
            {
                return @try().Catch<TException1>(catch1).Catch<TException2>(catch2, isSubsequentCatch: true).Catch<TException3>(catch3, isSubsequentCatch: true).Finally(@finally);
            }
            catch (Exception e)
            {
                try
                {
                    var e1 = e as TException1;
                    if (e1 != null)
                    {
                        catch1(e1);
                        return null;
                    }

                    var e2 = e as TException2;
                    if (e2 != null)
                    {
                        catch2(e2);
                        return null;
                    }
                    var e3 = e as TException3;
                    if (e3 != null)
                    {
                        catch3(e3);
                        return null;
                    }

                    throw;
                }
                finally
                {
                    if (@finally != null)
                    {
                        var call = @finally;
                        @finally = null;
                        call();
                    }
                }
            }            
        }
        #endregion Try: Catch, Catch, Catch (optional) or Finally



        #region Worker Methods

        private static WorkItem Catch<TException>(this WorkItem @this, Action<TException> action, Boolean isSubsequentCatch = false) where TException : Exception
        {
            return new WorkItem.WorkItemCatch<TException>(action, @this, isSubsequentCatch);
        }

        private static WorkItem Finally(this WorkItem @this, Action action)
        {
            if (action == null)
                return @this;

            return new WorkItem.WorkItemSync(action, WorkItemContinuationType.Synchronous, @this, false);
        }
        #endregion Worker Methods

        #region Using
        /// <summary>
        /// Executes a statement and then calls Dispose() on the resource once the statement completes, regardless of an unhandled exception.
        /// </summary>
        /// <typeparam name="T">A type that implements <see cref="IDisposable"/>.</typeparam>
        /// <param name="resource">An instance of a type that implements <see cref="IDisposable"/> and calls the Dispose method.</param>
        /// <param name="statement">Statement to execute, provides the resource being disposed.</param>
        /// <returns>A <see cref="WorkItem"/> that represents the entrie operation.</returns>
        public static WorkItem Using<T>(T resource, Func<T, WorkItem> statement) where T : IDisposable
        {
            return new UsingHelper<T>(resource, statement).Execute();
        }

        /// <summary>
        /// Executes a statement, returning a value, and then calls Dispose() on the resource once the statement completes, regardless of an unhandled exception.
        /// </summary>
        /// <typeparam name="TResult">The type returned by the statement.</typeparam>
        /// <typeparam name="T">A type that implements <see cref="IDisposable"/>.</typeparam>
        /// <param name="resource">An instance of a type that implements <see cref="IDisposable"/> and calls the Dispose method.</param>
        /// <param name="statement">Statement to execute, provides the resource being disposed.</param>
        /// <returns>A <see cref="WorkItem"/> that represents the entrie operation.</returns>
        public static WorkItem<TResult> Using<T, TResult>(T resource, Func<T, WorkItem<TResult>> statement) where T : IDisposable
        {
            return new UsingHelper<T, TResult>(resource, statement).Execute();
        }
        #endregion Using

        #region While
        /// <summary>
        /// Executes a statement until a condition evaluates to false.
        /// </summary>
        /// <param name="condition">A boolean evaluated before each iteration, if true the statement executes, otherwise the iteration ends.</param>
        /// <param name="statement">The statement to execute.</param>
        /// <returns>A work item representing the loop in its entirety.</returns>
        public static WorkItem While(Func<bool> condition, Func<WorkItem> statement)
        {
            return new WhileHelper(condition, statement).Execute();
        }
        #endregion While

        #region WhileSlice
        /// <summary>
        /// Executes a statement until a condition evaluates to false.
        /// </summary>
        /// <param name="condition">A boolean evaluated before each iteration, if true the statement executes, otherwise the iteration ends.</param>
        /// <param name="statement">The statement to execute, returning false to break the current thread of execution.</param>
        /// <returns>A work item representing the loop in its entirety</returns>
        public static WorkItem WhileSlice(Func<bool> condition, Func<bool> statement)
        {
            return new WhileSliceHelper(condition, statement).Execute();
        }
        #endregion WhileSlice



        #region Private Helpers

        #region ForHelper
        private class ForHelper
        {
            #region State
            private readonly int _exclusiveMax;
            private readonly Func<WorkItem> _executeNextCallback;
            private readonly int _increment;
            private readonly Func<int, WorkItem> _statement;
            private int _value;
            #endregion State

            #region Constructor
            public ForHelper(int initialValue, int exclusiveMax, int increment, Func<int, WorkItem> statement)
            {
                this._value = initialValue;
                this._exclusiveMax = exclusiveMax;
                this._increment = increment;
                this._statement = statement;

                this._executeNextCallback = this.ExecuteNext;
            }
            #endregion //Constructor

            #region Execute
            public WorkItem Execute()
            {
                if (this._exclusiveMax <= this._value)
                    return null;

                var item = this._statement(this._value);
                return item.Then(this._executeNextCallback);
            }
            #endregion //Execute

            #region ExecuteNext
            private WorkItem ExecuteNext()
            {
                this._value += this._increment;
                return this.Execute();
            }
            #endregion //ExecuteNext
        }
        #endregion //ForHelper

        #region ForSliceHelper
        private class ForSliceHelper
        {
            #region State
            private readonly int _exclusiveMax;
            private readonly Func<WorkItem> _executeCallback;
            private readonly int _increment;
            private readonly Func<int, bool> _statement;
            private int _value;
            #endregion State

            #region Constructor
            public ForSliceHelper(int initialValue, int exclusiveMax, int increment, Func<int, bool> statement)
            {
                this._value = initialValue;
                this._exclusiveMax = exclusiveMax;
                this._increment = increment;
                this._statement = statement;

                this._executeCallback = this.Execute;
            }
            #endregion //Constructor

            #region Execute
            public WorkItem Execute()
            {
                while (this._value < this._exclusiveMax)
                {
                    var continueIteration = this._statement(this._value);

                    this._value += this._increment;
                    if (!continueIteration)
                        return WorkItem.Create(this._executeCallback, WorkItemContinuationType.DispatchAsync);
                }

                return null;
            }
            #endregion Execute
        }
        #endregion //ForSliceHelper

        #region ForEachHelper
        private class ForEachHelper<T>
        {
            #region State
            private readonly IEnumerator<T> _enumerator;
            private readonly Func<WorkItem> _executeNextCallback;
            private readonly Func<T, WorkItem> _itemAction;
            #endregion State

            #region Constructor
            public ForEachHelper(IEnumerator<T> enumerator, Func<T, WorkItem> itemAction)
            {
                this._enumerator = enumerator;
                this._itemAction = itemAction;

                this._executeNextCallback = this.ExecuteNext;
            }
            #endregion //Constructor

            #region Execute
            public WorkItem Execute()
            {
                return Async.Try(
                    this._executeNextCallback,
                    @finally: () =>
                    {
                        if (this._enumerator != null)
                            this._enumerator.Dispose();
                    }
                );
            }
            #endregion //Execute

            #region ExecuteNext
            private WorkItem ExecuteNext()
            {
                if (!this._enumerator.MoveNext())
                    return null;

                var item = this._itemAction(this._enumerator.Current);
                return item.Then(this._executeNextCallback);
            }
            #endregion //ExecuteNext
        }
        #endregion //ForEachHelper

        #region ForEachSliceHelper
        private class ForEachSliceHelper<T>
        {
            #region State
            private readonly IEnumerator<T> _enumerator;
            private readonly Func<WorkItem> _executeNextCallback;
            private readonly Func<T, bool> _itemAction;
            #endregion State

            #region Constructor
            public ForEachSliceHelper(IEnumerator<T> enumerator, Func<T, bool> itemAction)
            {
                this._enumerator = enumerator;
                this._itemAction = itemAction;

                this._executeNextCallback = this.ExecuteNext;
            }
            #endregion //Constructor

            #region Execute
            public WorkItem Execute()
            {
                return Async.Try(
                    this._executeNextCallback,
                    @finally: () =>
                    {
                        if (this._enumerator != null)
                            this._enumerator.Dispose();
                    }
                );
            }
            #endregion Execute

            #region ExecuteNext
            private WorkItem ExecuteNext()
            {
                while (this._enumerator.MoveNext())
                {
                    var continueIteration = this._itemAction(this._enumerator.Current);
                    if (!continueIteration)
                        return WorkItem.Create(this._executeNextCallback, WorkItemContinuationType.DispatchAsync);
                }

                return null;
            }
            #endregion ExecuteNext
        }
        #endregion //ForEachSliceHelper

        #region UsingHelper
        private class UsingHelper<T> where T : IDisposable
        {
            #region State
            private readonly T _resource;            
            private readonly Func<T, WorkItem> _statement;
            #endregion State

            #region Constructor
            public UsingHelper(T resource, Func<T, WorkItem> statement)
            {
                this._resource = resource;
                this._statement = statement;
            }
            #endregion //Constructor

            #region Execute
            public WorkItem Execute()
            {
                return Async.Try(
                    @try: () => this._statement(this._resource),
                    @finally: () =>
                    {
                        if (this._resource != null)
                            this._resource.Dispose();
                    }
                );
            }
            #endregion //Execute
        }

        private class UsingHelper<T, TResult> where T : IDisposable
        {
            #region State
            private readonly T _resource;
            private readonly Func<T, WorkItem<TResult>> _statement;
            #endregion State

            #region Constructor
            public UsingHelper(T resource, Func<T, WorkItem<TResult>> statement)
            {
                this._resource = resource;
                this._statement = statement;
            }
            #endregion //Constructor

            #region Execute
            public WorkItem<TResult> Execute()
            {
                return Async.Try<TResult>(
                    @try: () => this._statement(this._resource),
                    @finally: () =>
                    {
                        if (this._resource != null)
                            this._resource.Dispose();
                    }
                );
            }
            #endregion //Execute
        }
        #endregion //UsingHelper

        #region WhileHelper
        private class WhileHelper
        {
            #region State
            private readonly Func<WorkItem> _executeCallback;
            private readonly Func<bool> _condition;
            private readonly Func<WorkItem> _statement;
            #endregion State

            #region Constructor
            public WhileHelper(Func<bool> condition, Func<WorkItem> statement)
            {
                this._condition = condition;
                this._statement = statement;

                this._executeCallback = this.Execute;
            }
            #endregion //Constructor

            #region Execute
            public WorkItem Execute()
            {
                if (!this._condition())
                    return null;

                var item = this._statement();
                return item.Then(this._executeCallback);
            }
            #endregion //Execute
        }
        #endregion //WhileHelper

        #region WhileSliceHelper
        private class WhileSliceHelper
        {
            #region State
            private readonly Func<bool> _condition;
            private readonly Func<WorkItem> _executeCallback;
            private readonly Func<bool> _statement;
            #endregion State

            #region Constructor
            public WhileSliceHelper(Func<bool> condition, Func<bool> statement)
            {
                this._condition = condition;
                this._statement = statement;

                this._executeCallback = this.Execute;
            }
            #endregion //Constructor

            #region Execute
            public WorkItem Execute()
            {
                while (this._condition())
                {
                    if (!this._statement())
                        return WorkItem.Create(this._executeCallback, WorkItemContinuationType.DispatchAsync);
                }

                return null;
            }
            #endregion Execute
        }
        #endregion //WhileSliceHelper

        #endregion Private Helpers
    }
}
