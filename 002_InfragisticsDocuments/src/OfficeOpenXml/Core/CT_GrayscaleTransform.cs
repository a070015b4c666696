namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// The DrawingML colour transform which yields the gray shade of a colour.
	/// </summary>
	internal class CT_GrayscaleTransform
	{
	}
}
