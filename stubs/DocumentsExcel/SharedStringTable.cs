// Stand-in for the workbook's shared string table: it keeps the string elements in order and finds them by text; no
// reference counting or compaction happens when saving.
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	internal class SharedStringTable : IEnumerable<StringElement>
	{
		private readonly List<StringElement> _strings = new List<StringElement>();

		public int Count { get { return _strings.Count; } }

		public void Add(StringElement element)
		{
			_strings.Add(element);
		}

		public StringElement Find(StringElement element)
		{
			int index = _strings.IndexOf(element);
			return index < 0 ? null : _strings[index];
		}

		public int FindStringIndex(StringElement element)
		{
			return _strings.IndexOf(element);
		}

		public void OnSaved() { }

		public void OnSaving(bool hasLargeStringCount) { }

		public IEnumerator<StringElement> GetEnumerator() { return _strings.GetEnumerator(); }

		IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }
	}
}
