// Stand-in for the property ids of the SummaryInformation property set (the ids the document properties use).
namespace Infragistics.Documents.Core.StructuredStorage.FileTypes
{
	internal enum SummaryPropertyType
	{
		Title = 0x02,
		Subject = 0x03,
		Author = 0x04,
		Keywords = 0x05,
		Comments = 0x06,
	}
}
