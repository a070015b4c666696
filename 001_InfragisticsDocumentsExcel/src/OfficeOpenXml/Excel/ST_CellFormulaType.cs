/*
 * Kinds of cell formula: normal, array, data table or shared.
 */
namespace Infragistics.Documents.OfficeOpenXml.Excel
{
	internal enum ST_CellFormulaType
	{
		normal,
		array,
		dataTable,
		shared,
	}
}
