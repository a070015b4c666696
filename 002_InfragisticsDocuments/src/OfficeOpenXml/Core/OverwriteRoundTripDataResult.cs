namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// What a part manager did with a round-trip element before it is written.
	/// </summary>
	internal enum OverwriteRoundTripDataResult
	{
		NotOverwritten,
		Success,
		RemoveRootElement,
	}
}
