using Infragistics.Documents.OfficeOpenXml.Core;

namespace Infragistics.Documents.OfficeOpenXml.Excel
{
	/// <summary>
	/// xdr:from or xdr:to: a cell (0-based column and row) and the offsets in it in EMUs.
	/// </summary>
	internal class CT_Marker
	{
		public int Col { get; set; }
		public ST_Coordinate ColOff { get; set; }
		public int Row { get; set; }
		public ST_Coordinate RowOff { get; set; }
	}
}
