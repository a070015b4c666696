using System;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The worksheet permissions a change needs while the worksheet is protected.
	/// </summary>
	[Flags]
	internal enum WorksheetPermissions
	{
		None = 0,
		EditObjects = 0x1,
		EditScenarios = 0x2,
		FormatCells = 0x4,
		FormatColumns = 0x8,
		FormatRows = 0x10,
		InsertRows = 0x40,
		DeleteRows = 0x200,
	}
}
