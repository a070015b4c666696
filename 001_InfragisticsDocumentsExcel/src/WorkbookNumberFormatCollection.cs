using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The number formats of a workbook by index: the built-in formats of SpreadsheetML (which a file does not list) and the
	/// formats a file gives or a save needs, from index 164 on.
	/// </summary>
	internal class WorkbookNumberFormatCollection
	{
		#region Constants

		internal const int FirstCustomFormatIndex = 164;

		#endregion //Constants

		#region Static Members

		// The built-in formats of ECMA-376 Part 1, 18.8.30, in the invariant culture.
		private static readonly Dictionary<int, string> builtInFormats = new Dictionary<int, string>
		{
			{ 0, "General" }, { 1, "0" }, { 2, "0.00" }, { 3, "#,##0" }, { 4, "#,##0.00" }, { 9, "0%" }, { 10, "0.00%" },
			{ 11, "0.00E+00" }, { 12, "# ?/?" }, { 13, "# ??/??" }, { 14, "m/d/yyyy" }, { 15, "d-mmm-yy" }, { 16, "d-mmm" },
			{ 17, "mmm-yy" }, { 18, "h:mm AM/PM" }, { 19, "h:mm:ss AM/PM" }, { 20, "h:mm" }, { 21, "h:mm:ss" },
			{ 22, "m/d/yyyy h:mm" }, { 37, "#,##0 ;(#,##0)" }, { 38, "#,##0 ;[Red](#,##0)" }, { 39, "#,##0.00;(#,##0.00)" },
			{ 40, "#,##0.00;[Red](#,##0.00)" }, { 45, "mm:ss" }, { 46, "[h]:mm:ss" }, { 47, "mmss.0" }, { 48, "##0.0E+0" },
			{ 49, "@" },
		};

		#endregion //Static Members

		#region Member Variables

		private readonly Dictionary<int, string> _formats = new Dictionary<int, string>();

		#endregion //Member Variables

		#region Indexer

		/// <summary>
		/// The format of the index, or null when there is none.
		/// </summary>
		public string this[int index]
		{
			get
			{
				string format;
				if (_formats.TryGetValue(index, out format) || builtInFormats.TryGetValue(index, out format))
					return format;

				return null;
			}
		}

		#endregion //Indexer

		#region Methods

		public void AddLoadedFormat(int index, string format)
		{
			_formats[index] = format;
		}

		/// <summary>
		/// The index of the format: a built-in one's, or that of a format of the workbook, which is added when new.
		/// </summary>
		public int GetFormatIndex(string format)
		{
			int maxIndex = FirstCustomFormatIndex - 1;
			foreach (KeyValuePair<int, string> pair in _formats)
			{
				if (pair.Value == format)
					return pair.Key;

				if (pair.Key > maxIndex)
					maxIndex = pair.Key;
			}

			foreach (KeyValuePair<int, string> pair in builtInFormats)
			{
				if (pair.Value == format)
					return pair.Key;
			}

			_formats[maxIndex + 1] = format;
			return maxIndex + 1;
		}

		#endregion //Methods
	}
}
