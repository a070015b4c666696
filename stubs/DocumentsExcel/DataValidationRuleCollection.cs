// Stand-in for the data validation rules of a worksheet: it only keeps each rule with the cells it was added for; it
// neither merges nor splits rules when cells overlap.
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	internal sealed class DataValidationRuleCollection : IEnumerable<KeyValuePair<DataValidationRule, WorksheetReferenceCollection>>
	{
		private readonly List<KeyValuePair<DataValidationRule, WorksheetReferenceCollection>> _rules = new List<KeyValuePair<DataValidationRule, WorksheetReferenceCollection>>();

		internal void AddInternal(DataValidationRule rule, WorksheetReferenceCollection references)
		{
			_rules.Add(new KeyValuePair<DataValidationRule, WorksheetReferenceCollection>(rule, references));
		}

		public IEnumerator<KeyValuePair<DataValidationRule, WorksheetReferenceCollection>> GetEnumerator()
		{
			return _rules.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
