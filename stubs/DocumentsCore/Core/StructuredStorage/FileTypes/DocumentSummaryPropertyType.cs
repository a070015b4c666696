// Stand-in for the property ids of the DocumentSummaryInformation property set (the ids the document properties use).
namespace Infragistics.Documents.Core.StructuredStorage.FileTypes
{
	internal enum DocumentSummaryPropertyType
	{
		Category = 0x02,
		Manager = 0x0E,
		Company = 0x0F,
		Status = 0x1B,
	}
}
