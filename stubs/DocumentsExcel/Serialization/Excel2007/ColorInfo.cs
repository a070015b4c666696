// Stand-in for the ColorInfo entries of the XLSX styles part: the styles part is not read or written, so no entry holds anything.
namespace Infragistics.Documents.Excel.Serialization.Excel2007
{
	internal class ColorInfo
	{
	}
}
