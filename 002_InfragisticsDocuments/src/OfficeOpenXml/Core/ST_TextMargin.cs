namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// A DrawingML paragraph margin in EMUs.
	/// </summary>
	internal struct ST_TextMargin
	{
	}
}
