using System;

namespace Infragistics.Documents.Core
{
	/// <summary>
	/// Chains steps onto work items. Every method accepts a null work item, which stands for work that has completed.
	/// </summary>
	internal static class WorkItemExtensions
	{
		#region Then

		/// <summary>
		/// Runs the action after the work item completes successfully.
		/// </summary>
		public static WorkItem Then(this WorkItem @this, Action action)
		{
			return new WorkItem.WorkItemSync(action, WorkItemContinuationType.Synchronous, @this, true);
		}

		/// <summary>
		/// Runs the next step after the work item completes successfully; the result completes when the step's work item does.
		/// </summary>
		public static WorkItem Then(this WorkItem @this, Func<WorkItem> next)
		{
			var item = new WorkItem();
			WorkItem.WhenDone(@this, () =>
			{
				if (@this != null && @this.Exception != null)
					item.Complete(@this.Exception);
				else
					item.CompleteFrom(next);
			});
			return item;
		}

		/// <summary>
		/// Runs the next step after the work item completes successfully, then the finally action whether or not either failed.
		/// </summary>
		public static WorkItem Then(this WorkItem @this, Func<WorkItem> next, Action finallyDo)
		{
			return new WorkItem.WorkItemSync(finallyDo, WorkItemContinuationType.Synchronous, @this.Then(next), false);
		}

		/// <summary>
		/// Computes a result after the work item completes successfully.
		/// </summary>
		public static WorkItem<T> Then<T>(this WorkItem @this, Func<T> getResult)
		{
			var item = new WorkItem<T>();
			WorkItem.WhenDone(@this, () =>
			{
				if (@this != null && @this.Exception != null)
				{
					item.Complete(@this.Exception);
					return;
				}

				T result;
				try
				{
					result = getResult();
				}
				catch (Exception e)
				{
					item.Complete(e);
					return;
				}

				item.SetResult(result);
			});
			return item;
		}

		/// <summary>
		/// Runs the next step, given the completed work item, after it completes successfully.
		/// </summary>
		public static WorkItem Then<T>(this WorkItem<T> @this, Func<WorkItem<T>, WorkItem> next)
		{
			return ((WorkItem)@this).Then(() => next(@this));
		}

		/// <summary>
		/// Runs the action, given the completed work item, after it completes successfully.
		/// </summary>
		public static WorkItem Then<T>(this WorkItem<T> @this, Action<WorkItem<T>> action)
		{
			return ((WorkItem)@this).Then(() => action(@this));
		}

		/// <summary>
		/// Computes a result, of this work item's type or another, given the completed work item, after it completes successfully.
		/// </summary>
		public static WorkItem<TResult> Then<T, TResult>(this WorkItem<T> @this, Func<WorkItem<T>, TResult> getResult)
		{
			return ((WorkItem)@this).Then<TResult>(() => getResult(@this));
		}

		#endregion //Then

		#region GetResult

		/// <summary>
		/// Runs the work to its end if needed and returns its result; rethrows its failure. A null work item gives the default value.
		/// </summary>
		public static T GetResult<T>(this WorkItem<T> @this)
		{
			if (@this == null)
				return default(T);

			@this.RunToCompletion();
			return @this.Result;
		}

		#endregion //GetResult

		#region Wait

		/// <summary>
		/// Runs the work to its end if needed; rethrows its failure.
		/// </summary>
		public static void Wait(this WorkItem @this)
		{
			if (@this != null)
				@this.RunToCompletion();
		}

		#endregion //Wait
	}
}
