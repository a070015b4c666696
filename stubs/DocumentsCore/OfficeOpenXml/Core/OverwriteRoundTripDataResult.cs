// Stand-in for the results a part manager gives when it may change round-trip XML before it is written.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal enum OverwriteRoundTripDataResult
	{
		NotOverwritten,
		Success,
		RemoveRootElement,
	}
}
