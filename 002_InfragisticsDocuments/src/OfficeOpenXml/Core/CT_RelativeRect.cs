namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// a:fillRect, the insets of a stretched fill: it holds no insets, which means the whole shape.
	/// </summary>
	internal class CT_RelativeRect
	{
	}
}
