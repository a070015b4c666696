namespace Infragistics.Documents.OfficeOpenXml.Core {

	/// <summary>
	/// Preset geometries of DrawingML shapes that the library writes.
	/// </summary>
	internal enum ST_ShapeType {
		rect,
	}
}
