using System;

namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The features of a protected worksheet that can stay allowed.
	/// </summary>
	[Flags]
	internal enum WorksheetProtectionType
	{
		Objects = 0x1,
		Scenarios = 0x2,
		FormatCells = 0x4,
		FormatColumns = 0x8,
		FormatRows = 0x10,
		InsertColumns = 0x20,
		InsertRows = 0x40,
		InsertHyperlinks = 0x80,
		DeleteColumns = 0x100,
		DeleteRows = 0x200,
		Sort = 0x800,
		AutoFilter = 0x1000,
		PivotTables = 0x2000,
	}
}
