// Stand-in for the ColorInfo entries of the XLSX styles part: no entry holds anything.
namespace Infragistics.Documents.Excel.Serialization.Excel2007
{
	internal class ColorInfo
	{
	}
}
