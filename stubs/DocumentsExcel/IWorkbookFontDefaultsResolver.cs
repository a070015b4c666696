// Stand-in for the owners that give a font its defaults (a cell, a comment, a shape's text): no defaults are supplied,
// a font's unset settings stay unset.
namespace Infragistics.Documents.Excel
{
	internal interface IWorkbookFontDefaultsResolver
	{
	}
}
