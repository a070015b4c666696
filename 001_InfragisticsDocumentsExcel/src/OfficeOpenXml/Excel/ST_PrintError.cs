/*
 * How cell errors print: as displayed, blank, as dashes or as #N/A.
 */
namespace Infragistics.Documents.OfficeOpenXml.Excel
{
	internal enum ST_PrintError
	{
		displayed,
		blank,
		dash,
		NA,
	}
}
