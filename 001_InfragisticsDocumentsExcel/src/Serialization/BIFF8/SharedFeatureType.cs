namespace Infragistics.Documents.Excel.Serialization.BIFF8
{
	/// <summary>
	/// The shared feature types (isf) of the FEAT and FEATHEADR records.
	/// </summary>
	internal enum SharedFeatureType : ushort
	{
		Protection = 0x0002,
	}
}
