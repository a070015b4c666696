// Stand-in for the xdr:from and xdr:to elements (a cell and the offsets in it) of the spreadsheet drawing model of the XLSX part framework: it only keeps the values it is
// given; no XML is read into it or written from it here.
using Infragistics.Documents.OfficeOpenXml.Core;

namespace Infragistics.Documents.OfficeOpenXml.Excel
{
	internal class CT_Marker
	{
		public int Col { get; set; }
		public ST_Coordinate ColOff { get; set; }
		public int Row { get; set; }
		public ST_Coordinate RowOff { get; set; }
	}
}
