// Stand-in for the font collection index values of the DrawingML model of the XLSX part framework; no XML is read into it or written
// from it here.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal enum ST_FontCollectionIndex
	{
		major,
		minor,
		none,
	}
}
