namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// The DrawingML colour transform which yields the complement of a colour.
	/// </summary>
	internal class CT_ComplementTransform
	{
	}
}
