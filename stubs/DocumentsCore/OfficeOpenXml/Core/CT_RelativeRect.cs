// Stand-in for the DrawingML a:fillRect element of the XLSX part framework (the insets of a stretched fill): it holds
// no insets, which means the whole shape; no XML is read into it or written from it here.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal class CT_RelativeRect
	{
	}
}
