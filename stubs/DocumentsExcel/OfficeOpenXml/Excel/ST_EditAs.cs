// Stand-in for the editAs values of the spreadsheet drawing model of the XLSX part framework: it only keeps the values it is
// given; no XML is read into it or written from it here.
namespace Infragistics.Documents.OfficeOpenXml.Excel
{
	internal enum ST_EditAs
	{
		twoCell,
		oneCell,
		absolute,
	}
}
