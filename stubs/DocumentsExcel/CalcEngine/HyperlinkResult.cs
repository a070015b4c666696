// Stand-in for the result of the HYPERLINK function, which a cell shows as its text and follows as a link; no function here
// makes one, and it only keeps what it is given.
namespace Infragistics.Documents.Excel.CalcEngine
{
	internal class HyperlinkResult
	{
		private readonly string _address;
		private readonly string _displayText;

		public HyperlinkResult(string address, string displayText)
		{
			_address = address;
			_displayText = displayText;
		}

		public override string ToString()
		{
			return _displayText ?? _address;
		}
	}
}
