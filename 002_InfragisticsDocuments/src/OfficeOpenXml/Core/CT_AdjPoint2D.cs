namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// A DrawingML point of a shape adjust handle.
	/// </summary>
	internal class CT_AdjPoint2D
	{
	}
}
