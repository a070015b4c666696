// Stand-in for the workbook's number formats: it keeps the format strings by index; no built-in format is known and no
// value is formatted with them.
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	internal class WorkbookNumberFormatCollection
	{
		private readonly Dictionary<int, string> _formats = new Dictionary<int, string>();

		public string this[int index]
		{
			get
			{
				string format;
				return _formats.TryGetValue(index, out format) ? format : null;
			}
		}

		public void AddLoadedFormat(int index, string format)
		{
			_formats[index] = format;
		}
	}
}
