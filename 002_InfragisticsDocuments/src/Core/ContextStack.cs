using System.Collections.Generic;

namespace Infragistics.Documents.Core
{
	/// <summary>
	/// A stack of the objects that serialization code is currently working on.
	/// </summary>
	internal class ContextStack
	{
		private readonly List<object> _items = new List<object>();

		public void Push(object item)
		{
			this._items.Add(item);
		}

		public object Pop()
		{
			int index = this._items.Count - 1;
			object item = this._items[index];
			this._items.RemoveAt(index);
			return item;
		}

		/// <summary>
		/// Returns the topmost item of the specified type, or the default value if there is none.
		/// </summary>
		public T Get<T>()
		{
			for (int i = this._items.Count - 1; i >= 0; i--)
			{
				if (this._items[i] is T)
					return (T)this._items[i];
			}

			return default(T);
		}

		/// <summary>
		/// Pops items until the stack holds the specified count, or until the specified item is current again.
		/// </summary>
		public void ClearToCountOrCurrent(int count, object current)
		{
			while (this._items.Count > count && this.Current != current)
				this.Pop();
		}

		public int Count
		{
			get { return this._items.Count; }
		}

		public object Current
		{
			get { return this._items.Count == 0 ? null : this._items[this._items.Count - 1]; }
		}
	}
}
