// Stand-in for a chart's font entry: it keeps the font it is given.
namespace Infragistics.Documents.Excel
{
	internal class FontXInfo
	{
		public WorkbookFontData WorkbookFont { get; set; }
	}
}
