namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// A DrawingML shape adjust handle.
	/// </summary>
	internal interface IAdjustHandle
	{
	}
}
