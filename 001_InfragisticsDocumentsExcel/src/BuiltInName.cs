namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The names Excel defines itself, by the one-character code the BIFF file format stores for them.
	/// </summary>
	internal enum BuiltInName : byte
	{
		ConsolidateArea = 0x00,
		AutoOpen = 0x01,
		AutoClose = 0x02,
		Extract = 0x03,
		Database = 0x04,
		Criteria = 0x05,
		PrintArea = 0x06,
		PrintTitles = 0x07,
		Recorder = 0x08,
		DataForm = 0x09,
		AutoActivate = 0x0A,
		AutoDeactivate = 0x0B,
		SheetTitle = 0x0C,
		FilterDatabase = 0x0D,
	}
}
