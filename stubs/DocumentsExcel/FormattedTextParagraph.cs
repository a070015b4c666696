// Stand-in for a paragraph of a shape's text: it keeps its text, alignment and runs; runs are not adjusted when the
// text is edited.
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	public class FormattedTextParagraph
	{
		private readonly List<FormattedTextRun> _runs = new List<FormattedTextRun>();

		internal FormattedTextParagraph(string unformattedString)
		{
			this.UnformattedString = unformattedString ?? string.Empty;
		}

		public HorizontalTextAlignment Alignment { get; set; }

		public string UnformattedString { get; set; }

		internal void AddFormattingRun(FormattedTextRun run)
		{
			_runs.Add(run);
		}

		internal IEnumerable<FormattedTextRun> GetFormattingRuns(Workbook workbook)
		{
			return _runs;
		}

		internal string GetRunText(FormattedTextRun run)
		{
			int index = _runs.IndexOf(run);
			int start = System.Math.Min(run.FirstFormattedCharacter, this.UnformattedString.Length);
			int end = index + 1 < _runs.Count ? _runs[index + 1].FirstFormattedCharacter : this.UnformattedString.Length;
			return this.UnformattedString.Substring(start, System.Math.Max(0, System.Math.Min(end, this.UnformattedString.Length) - start));
		}
	}
}
