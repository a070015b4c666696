// Stand-in for the cache of shared format elements: it keeps the elements it is given in a list; it does not merge equal
// elements into one shared instance or count their references, and saving compresses nothing.
using System.Collections.Generic;

namespace Infragistics.Shared
{
	internal class GenericCachedCollection<T> where T : class
	{
		private readonly List<T> _items = new List<T>();

		public int Count { get { return _items.Count; } }

		public T Add(T item)
		{
			_items.Add(item);
			return item;
		}

		public void OnSaved() { }

		public void OnSaving(bool recompress) { }
	}
}
