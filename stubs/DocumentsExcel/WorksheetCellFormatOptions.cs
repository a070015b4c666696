// Stand-in for the groups of settings a cell format applies: only the names the serialization tests.
using System;

namespace Infragistics.Documents.Excel
{
	[Flags]
	internal enum WorksheetCellFormatOptions
	{
		None = 0,
		CellBorders = 1,
		All = CellBorders,
	}
}
