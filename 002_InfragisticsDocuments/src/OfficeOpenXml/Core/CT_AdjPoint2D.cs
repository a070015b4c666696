namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// A DrawingML point of a shape adjust handle.
	/// </summary>
	internal class CT_AdjPoint2D
	{
		public ST_AdjCoordinate X { get; set; }

		public ST_AdjCoordinate Y { get; set; }
	}
}
