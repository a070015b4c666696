namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// The DrawingML flipping of tiles.
	/// </summary>
	internal enum ST_TileFlipMode
	{
	}
}
