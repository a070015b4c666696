// Stand-in for the BorderInfo entries of the XLSX styles part: no entry holds anything (borders are not loaded; the
// styles part saves one border without lines).
namespace Infragistics.Documents.Excel.Serialization.Excel2007
{
	internal class BorderInfo
	{
	}
}
