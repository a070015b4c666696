namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// The application whose document a document manager reads or writes; part names depend on it.
	/// </summary>
	internal enum OfficeApplication
	{
		Excel,
	}
}
