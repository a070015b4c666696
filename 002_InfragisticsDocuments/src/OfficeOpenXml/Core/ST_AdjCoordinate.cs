namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// A DrawingML adjustable coordinate: a coordinate in EMUs or the name of a shape guide, as written.
	/// </summary>
	internal struct ST_AdjCoordinate
	{
	}
}
