// Stand-in for the checks of a workbook against the limits of an older file format: it records nothing, so no
// limit error is ever reported.
namespace Infragistics.Documents.Excel
{
	internal sealed class FormatLimitErrors
	{
	}
}
