namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// The DrawingML vertical font alignment of a paragraph.
	/// </summary>
	internal enum ST_TextFontAlignType
	{
	}
}
