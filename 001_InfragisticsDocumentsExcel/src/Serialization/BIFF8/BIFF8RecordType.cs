namespace Infragistics.Documents.Excel.Serialization.BIFF8
{
	/// <summary>
	/// The record numbers (rt) of the BIFF8 records.
	/// </summary>
	internal enum BIFF8RecordType : ushort
	{
		EOF = 0x000A,
		FOOTER = 0x0015,
		EXTERNSHEET = 0x0017,
		EXTERNNAME = 0x0023,
		FONT = 0x0031,
		FNGROUPCOUNT = 0x009C,
		EXTSST = 0x00FF,
		EXCEL9FILE = 0x01C0,
		FORMAT = 0x041E,
		FEATHEADR = 0x0867,
		FEAT = 0x0868,
		FEATHEADR11 = 0x0871,
		FEAT11 = 0x0872,
		FEAT12 = 0x0878,
	}
}
