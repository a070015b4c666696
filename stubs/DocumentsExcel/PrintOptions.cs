// Stand-in for the hidden names that carry print titles and print areas into a saved file: no name is built,
// the calls throw NotSupportedException.
using System;

namespace Infragistics.Documents.Excel
{
	public partial class PrintOptions
	{
		internal void UpdatePrintAreasNamedReference( Workbook workbook, string name, bool restoreSheetIndexes, ref NamedReference reference, out bool sheetSave )
		{
			throw new NotSupportedException();
		}

		internal void UpdatePrintTitlesNamedReference( Workbook workbook, string name, bool restoreSheetIndexes, ref NamedReference reference, out bool sheetSave )
		{
			throw new NotSupportedException();
		}
	}
}
