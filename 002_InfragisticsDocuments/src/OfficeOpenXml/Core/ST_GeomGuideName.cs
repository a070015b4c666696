namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// The name of a DrawingML shape guide.
	/// </summary>
	internal struct ST_GeomGuideName
	{
	}
}
