using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The workbook's shared string table: cells keep their strings themselves, so the table holds the strings loaded from a
	/// file's shared-string part and, while saving, is gathered afresh from the strings the cells hold (each text once,
	/// counting the cells that use it).
	/// </summary>
	internal class SharedStringTable : IEnumerable<StringElement>
	{
		private readonly Dictionary<StringElement, int> _indexes = new Dictionary<StringElement, int>();
		private readonly List<StringElement> _strings = new List<StringElement>();
		private readonly Workbook _workbook;

		public SharedStringTable(Workbook workbook)
		{
			_workbook = workbook;
		}

		public int Count { get { return _strings.Count; } }

		public StringElement this[int index] { get { return _strings[index]; } }

		public void Add(StringElement element)
		{
			if (!_indexes.ContainsKey(element))
				_indexes.Add(element, _strings.Count);

			_strings.Add(element);
		}

		public void Clear()
		{
			_indexes.Clear();
			_strings.Clear();
		}

		public StringElement Find(StringElement element)
		{
			int index = this.FindStringIndex(element);
			return index < 0 ? null : _strings[index];
		}

		public int FindStringIndex(StringElement element)
		{
			int index;
			return element != null && _indexes.TryGetValue(element, out index) ? index : -1;
		}

		// The string element of a cell value that is a string, or null for other values.
		public static StringElement GetStringElement(object value)
		{
			string text = value as string;
			if (text != null)
				return new StringElement(text);

			FormattedString formattedString = value as FormattedString;
			return formattedString != null ? formattedString.Element : value as StringElement;
		}

		public void OnSaved() { }

		public void OnSaving(bool hasLargeStringCount)
		{
			this.Clear();

			foreach (Worksheet worksheet in _workbook.Worksheets)
			{
				foreach (WorksheetRow row in worksheet.Rows)
				{
					foreach (object value in row.GetCellValues())
					{
						StringElement element = GetStringElement(value);
						if (element == null)
							continue;

						StringElement existing = this.Find(element);
						if (existing == null)
						{
							existing = element;
							existing.ReferenceCount = 0;
							this.Add(existing);
						}

						existing.ReferenceCount++;
					}
				}
			}
		}

		public IEnumerator<StringElement> GetEnumerator() { return _strings.GetEnumerator(); }

		IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }
	}
}
