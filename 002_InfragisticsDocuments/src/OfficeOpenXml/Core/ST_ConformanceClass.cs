namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// The conformance class of an Office Open XML document.
	/// </summary>
	internal enum ST_ConformanceClass
	{
		transitional,
		strict,
	}
}
