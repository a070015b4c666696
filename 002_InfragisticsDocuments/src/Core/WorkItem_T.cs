namespace Infragistics.Documents.Core
{
	/// <summary>
	/// A <see cref="WorkItem"/> which produces a result.
	/// </summary>
	internal class WorkItem<T> : WorkItem
	{
		private T _result;

		internal WorkItem()
		{
		}

		internal void SetResult(T result)
		{
			this._result = result;
			this.Complete(null);
		}

		internal T Result
		{
			get { return this._result; }
		}
	}
}
