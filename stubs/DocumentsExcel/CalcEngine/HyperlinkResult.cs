// Stand-in for the result of the HYPERLINK function, which a cell shows as its text and follows as a link; no function here
// makes one, so it holds nothing.
namespace Infragistics.Documents.Excel.CalcEngine
{
	internal class HyperlinkResult
	{
	}
}
