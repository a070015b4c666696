namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// A size in EMUs: a:ext, or xdr:ext of an anchor.
	/// </summary>
	internal class CT_PositiveSize2D
	{
		public ST_PositiveCoordinate CX { get; set; }
		public ST_PositiveCoordinate CY { get; set; }
	}
}
