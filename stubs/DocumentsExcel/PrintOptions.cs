// Stand-in for the hidden name that carries print areas into a saved file: no name is built, the call throws
// NotSupportedException.
using System;

namespace Infragistics.Documents.Excel
{
	public partial class PrintOptions
	{
		internal void UpdatePrintAreasNamedReference( Workbook workbook, string name, bool restoreSheetIndexes, ref NamedReference reference, out bool sheetSave )
		{
			throw new NotSupportedException();
		}
	}
}
