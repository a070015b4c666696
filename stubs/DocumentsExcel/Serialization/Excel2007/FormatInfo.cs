// Stand-in for the FormatInfo entries of the XLSX styles part: the styles part is not read or written, so an entry only
// keeps the format it is given.
namespace Infragistics.Documents.Excel.Serialization.Excel2007
{
	internal class FormatInfo
	{
		public WorksheetCellFormatData FormatDataObject { get; set; }
	}
}
