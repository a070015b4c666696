/*
 * Gives the extended application properties namespace as a shared singleton. The writer asks it
 * for the URI of the document's conformance class and uses its prefix when no other prefix is in
 * scope.
 */
namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions
{
	/// <summary>
	/// The extended (application) properties namespace.
	/// </summary>
	internal sealed partial class OfficeDocumentExtendedProperties : XmlNamespaceDefinitionBase
	{
		public static readonly OfficeDocumentExtendedProperties Instance = new OfficeDocumentExtendedProperties();

		private const string TransitionalNamespace = "http://schemas.openxmlformats.org/officeDocument/2006/extended-properties";
		private const string StrictNamespace = "http://purl.oclc.org/ooxml/officeDocument/extendedProperties";

		private OfficeDocumentExtendedProperties() { }

		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			// Any class other than strict, including transitional, gets the transitional URI.
			return conformance == ST_ConformanceClass.strict ? StrictNamespace : TransitionalNamespace;
		}

		public override string NamespacePrefix
		{
			get { return "ap"; }
		}
	}
}
