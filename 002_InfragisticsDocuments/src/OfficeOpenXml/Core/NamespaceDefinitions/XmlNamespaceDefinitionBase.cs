namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions
{
	/// <summary>
	/// An XML namespace of the documents: its URI in each conformance class and its usual prefix.
	/// </summary>
	internal abstract class XmlNamespaceDefinitionBase
	{
		public abstract string GetNamespaceUri(ST_ConformanceClass conformance);

		public abstract string NamespacePrefix { get; }
	}
}
