// Stand-in for the writer of the spreadsheet drawing (xdr) namespace of the XLSX part framework: it writes nothing.
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions
{
	internal static class DrawingMLSpreadsheetDrawing
	{
		public static void WriteAbsoluteAnchorElement( XmlPartManagerBase partManager ) { }
		public static void WriteClientDataElement( XmlPartManagerBase partManager, bool fLocksWithSheet, bool fPrintsWithSheet ) { }
		public static void WriteColElement( XmlPartManagerBase partManager, int value ) { }
		public static void WriteColOffElement( XmlPartManagerBase partManager, ST_Coordinate value ) { }
		public static void WriteExtElement( XmlPartManagerBase partManager, ST_PositiveCoordinate cx, ST_PositiveCoordinate cy ) { }
		public static void WriteFromElement( XmlPartManagerBase partManager ) { }
		public static void WriteOneCellAnchorElement( XmlPartManagerBase partManager ) { }
		public static void WritePosElement( XmlPartManagerBase partManager, ST_Coordinate x, ST_Coordinate y ) { }
		public static void WriteRowElement( XmlPartManagerBase partManager, int value ) { }
		public static void WriteRowOffElement( XmlPartManagerBase partManager, ST_Coordinate value ) { }
		public static void WriteToElement( XmlPartManagerBase partManager ) { }
		public static void WriteTwoCellAnchorElement( XmlPartManagerBase partManager, ST_EditAs editAs ) { }
		public static void WriteWsDrElement( XmlPartManagerBase partManager ) { }
	}
}
