namespace Infragistics.Documents.Core
{
	/// <summary>
	/// Determines when the callback of a <see cref="WorkItem"/> runs.
	/// </summary>
	internal enum WorkItemContinuationType
	{
		/// <summary>
		/// The callback runs as soon as the work item is created.
		/// </summary>
		Synchronous,

		/// <summary>
		/// The callback is queued and runs when the work is driven to its end.
		/// </summary>
		DispatchAsync,

		/// <summary>
		/// The callback is queued as a new unit of work.
		/// </summary>
		NewTask,
	}
}
