namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// A DrawingML 32-bit coordinate in EMUs.
	/// </summary>
	internal struct ST_Coordinate32
	{
	}
}
