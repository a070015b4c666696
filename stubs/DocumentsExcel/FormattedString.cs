// Stand-in for formatted cell and comment text: it keeps its string element; no formatting can be applied to parts of it.
namespace Infragistics.Documents.Excel
{
	public class FormattedString
	{
		private readonly FormattedStringElement _element;

		public FormattedString(string unformattedString)
		{
			_element = new FormattedStringElement(unformattedString);
		}

		internal StringElement Element { get { return _element; } }

		public string UnformattedString { get { return _element.UnformattedString; } }

		public override string ToString() { return this.UnformattedString; }
	}
}
