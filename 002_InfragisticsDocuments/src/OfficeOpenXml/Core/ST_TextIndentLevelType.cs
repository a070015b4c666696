namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// A DrawingML paragraph level, 0 to 8.
	/// </summary>
	internal struct ST_TextIndentLevelType
	{
	}
}
