// Stand-in for the xdr:clientData element of the spreadsheet drawing model of the XLSX part framework: it only keeps the values it is
// given; no XML is read into it or written from it here.
namespace Infragistics.Documents.OfficeOpenXml.Excel
{
	internal class CT_AnchorClientData
	{
		public bool FLocksWithSheet { get; set; }
		public bool FPrintsWithSheet { get; set; }
	}
}
