namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// The DrawingML alignment of a rectangle.
	/// </summary>
	internal enum ST_RectAlignment
	{
	}
}
