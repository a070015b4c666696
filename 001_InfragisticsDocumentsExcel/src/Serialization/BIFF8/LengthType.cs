namespace Infragistics.Documents.Excel.Serialization.BIFF8
{
	/// <summary>
	/// The size of the character count which precedes a string in a record.
	/// </summary>
	internal enum LengthType
	{
		EightBit,
		SixteenBit,
	}
}
