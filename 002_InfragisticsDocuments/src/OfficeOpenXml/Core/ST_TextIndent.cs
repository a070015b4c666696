namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// A DrawingML paragraph indent in EMUs.
	/// </summary>
	internal struct ST_TextIndent
	{
	}
}
