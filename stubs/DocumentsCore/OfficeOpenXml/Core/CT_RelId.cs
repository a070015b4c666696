// Stand-in for the DrawingML element holding a relationship id of the XLSX part framework: it only keeps the values it is given; no XML
// is read into it or written from it here.
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal class CT_RelId
	{
		public string Id { get; set; }
	}
}
