namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// A point in EMUs: a:off, or xdr:pos of an absolute anchor.
	/// </summary>
	internal class CT_Point2D
	{
		public ST_Coordinate X { get; set; }
		public ST_Coordinate Y { get; set; }
	}
}
