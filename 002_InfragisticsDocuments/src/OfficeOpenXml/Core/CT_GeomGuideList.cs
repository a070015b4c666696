namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// a:avLst, the adjust values of a preset geometry (none are kept).
	/// </summary>
	internal class CT_GeomGuideList
	{
	}
}
