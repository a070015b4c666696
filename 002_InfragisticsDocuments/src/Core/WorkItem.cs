using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

namespace Infragistics.Documents.Core
{
	/// <summary>
	/// Represents a step of work which may complete now or later. A null work item means the work has already completed.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Continuations of a completed work item run at once, but never more than a fixed number of them nested in each other:
	/// deeper ones are queued and run from the outermost call, so long chains (one step per loop iteration) do not
	/// overflow the stack. Deferred callbacks (<see cref="WorkItemContinuationType.DispatchAsync"/> and
	/// <see cref="WorkItemContinuationType.NewTask"/>) are queued and run when the work is driven to its end by
	/// <see cref="WorkItemExtensions.GetResult"/> or <see cref="WorkItemExtensions.Wait"/>.
	/// </para>
	/// </remarks>
	internal class WorkItem
	{
		#region Member variables

		private List<Action> _continuations;
		private Exception _exception;
		private bool _isCompleted;

		#endregion //Member variables

		#region Constructor

		internal WorkItem()
		{
		}

		#endregion //Constructor

		#region Methods

		#region Create

		/// <summary>
		/// Creates a work item which runs the callback and completes when the work item returned by the callback completes.
		/// </summary>
		public static WorkItem Create(Func<WorkItem> callback, WorkItemContinuationType continuationType)
		{
			var item = new WorkItem();
			Action run = () => item.CompleteFrom(callback);

			if (continuationType == WorkItemContinuationType.Synchronous)
				Scheduler.Run(run);
			else
				Scheduler.Defer(run);

			return item;
		}

		#endregion //Create

		#region FromResult

		/// <summary>
		/// Creates a completed work item holding the specified result.
		/// </summary>
		public static WorkItem<T> FromResult<T>(T result)
		{
			var item = new WorkItem<T>();
			item.SetResult(result);
			return item;
		}

		#endregion //FromResult

		#region Complete

		internal void Complete(Exception exception)
		{
			if (this._isCompleted)
				return;

			this._exception = exception;
			this._isCompleted = true;

			var continuations = this._continuations;
			this._continuations = null;

			if (continuations != null)
			{
				foreach (var action in continuations)
					Scheduler.Run(action);
			}
		}

		#endregion //Complete

		#region CompleteFrom

		/// <summary>
		/// Runs the callback and completes this item once the work item it returns has completed.
		/// </summary>
		internal void CompleteFrom(Func<WorkItem> callback)
		{
			WorkItem next;
			try
			{
				next = callback();
			}
			catch (Exception e)
			{
				this.Complete(e);
				return;
			}

			if (next == null)
			{
				this.Complete(null);
				return;
			}

			next.OnCompleted(() => this.Complete(next._exception));
		}

		#endregion //CompleteFrom

		#region OnCompleted

		/// <summary>
		/// Runs the action once the work item has completed, successfully or not.
		/// </summary>
		internal void OnCompleted(Action action)
		{
			if (this._isCompleted)
			{
				Scheduler.Run(action);
			}
			else
			{
				if (this._continuations == null)
					this._continuations = new List<Action>();

				this._continuations.Add(action);
			}
		}

		/// <summary>
		/// Runs the action once the antecedent has completed; a null antecedent has completed already.
		/// </summary>
		internal static void WhenDone(WorkItem antecedent, Action action)
		{
			if (antecedent == null)
				Scheduler.Run(action);
			else
				antecedent.OnCompleted(action);
		}

		#endregion //OnCompleted

		#region RunToCompletion

		/// <summary>
		/// Runs queued work until this item has completed, then rethrows its failure, if any.
		/// </summary>
		internal void RunToCompletion()
		{
			while (!this._isCompleted)
			{
				if (!Scheduler.RunNext())
					throw new InvalidOperationException("The work item cannot complete because no queued work is left.");
			}

			if (this._exception != null)
				ExceptionDispatchInfo.Capture(this._exception).Throw();
		}

		#endregion //RunToCompletion

		#endregion //Methods

		#region Properties

		/// <summary>
		/// The failure of the work, or null.
		/// </summary>
		internal Exception Exception
		{
			get { return this._exception; }
		}

		internal bool IsCompleted
		{
			get { return this._isCompleted; }
		}

		#endregion //Properties

		#region Nested types

		#region Scheduler

		/// <summary>
		/// Runs the callbacks of work items on the current thread without deep recursion.
		/// </summary>
		private static class Scheduler
		{
			private const int MaxNestingDepth = 24;

			[ThreadStatic]
			private static int _depth;

			[ThreadStatic]
			private static Queue<Action> _overflow;

			[ThreadStatic]
			private static Queue<Action> _deferred;

			/// <summary>
			/// Runs the action now, or queues it if too many callbacks are already nested. The outermost call runs the queued ones.
			/// </summary>
			public static void Run(Action action)
			{
				if (_depth >= MaxNestingDepth)
				{
					if (_overflow == null)
						_overflow = new Queue<Action>();

					_overflow.Enqueue(action);
					return;
				}

				Invoke(action);

				if (_depth == 0)
				{
					while (_overflow != null && _overflow.Count > 0)
						Invoke(_overflow.Dequeue());
				}
			}

			public static void Defer(Action action)
			{
				if (_deferred == null)
					_deferred = new Queue<Action>();

				_deferred.Enqueue(action);
			}

			/// <summary>
			/// Runs one queued action; returns false if nothing is queued.
			/// </summary>
			public static bool RunNext()
			{
				Queue<Action> queue;
				if (_overflow != null && _overflow.Count > 0)
					queue = _overflow;
				else if (_deferred != null && _deferred.Count > 0)
					queue = _deferred;
				else
					return false;

				Invoke(queue.Dequeue());
				return true;
			}

			private static void Invoke(Action action)
			{
				_depth++;
				try
				{
					action();
				}
				finally
				{
					_depth--;
				}
			}
		}

		#endregion //Scheduler

		#region WorkItemSync

		/// <summary>
		/// Runs an action after the antecedent; unless only run on success, the action runs after a failure too, and the failure is passed on.
		/// </summary>
		internal class WorkItemSync : WorkItem
		{
			public WorkItemSync(Action action, WorkItemContinuationType continuationType, WorkItem antecedent, bool onlyOnSuccess)
			{
				Action run = () =>
				{
					Exception antecedentException = antecedent != null ? antecedent.Exception : null;
					if (antecedentException != null && onlyOnSuccess)
					{
						this.Complete(antecedentException);
						return;
					}

					try
					{
						action();
					}
					catch (Exception e)
					{
						this.Complete(e);
						return;
					}

					this.Complete(antecedentException);
				};

				if (continuationType == WorkItemContinuationType.Synchronous)
					WorkItem.WhenDone(antecedent, run);
				else
					WorkItem.WhenDone(antecedent, () => Scheduler.Defer(run));
			}
		}

		#endregion //WorkItemSync

		#region WorkItemCatchBase

		internal abstract class WorkItemCatchBase : WorkItem
		{
			/// <summary>
			/// The exception of the try statement which this catch clause did not handle, or null.
			/// </summary>
			internal Exception UnhandledTryException;
		}

		#endregion //WorkItemCatchBase

		#region WorkItemCatch

		/// <summary>
		/// Handles a failure of the antecedent of the specified exception type. A subsequent catch is a further catch clause
		/// of the same try: it only sees the try's exception when the clauses before it did not handle it.
		/// </summary>
		internal class WorkItemCatch<TException> : WorkItemCatchBase where TException : Exception
		{
			public WorkItemCatch(Action<TException> action, WorkItem antecedent, bool isSubsequentCatch)
			{
				WorkItem.WhenDone(antecedent, () =>
				{
					Exception tryException;
					if (isSubsequentCatch)
					{
						var previousCatch = antecedent as WorkItemCatchBase;
						tryException = previousCatch != null ? previousCatch.UnhandledTryException : null;

						// Handled by an earlier clause, thrown by an earlier handler, or no failure at all.
						if (tryException == null)
						{
							this.Complete(antecedent != null ? antecedent.Exception : null);
							return;
						}
					}
					else
					{
						tryException = antecedent != null ? antecedent.Exception : null;
						if (tryException == null)
						{
							this.Complete(null);
							return;
						}
					}

					var exception = tryException as TException;
					if (exception == null)
					{
						this.UnhandledTryException = tryException;
						this.Complete(tryException);
						return;
					}

					try
					{
						action(exception);
					}
					catch (Exception e)
					{
						this.Complete(e);
						return;
					}

					this.Complete(null);
				});
			}
		}

		#endregion //WorkItemCatch

		#endregion //Nested types
	}
}
