/*
 * Describes one XML namespace for the document manager. A single shared instance returns the
 * strict or transitional URI for a conformance class and gives the prefix used when writing
 * elements in it.
 */
namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions
{
	/// <summary>
	/// The variant types namespace of document properties.
	/// </summary>
	internal sealed partial class OfficeDocumentDocPropsVTypes : XmlNamespaceDefinitionBase
	{
		/// <summary>
		/// The only instance; the private constructor keeps any other from being made.
		/// </summary>
		public static readonly OfficeDocumentDocPropsVTypes Instance = new OfficeDocumentDocPropsVTypes();

		private const string TransitionalNamespace = "http://schemas.openxmlformats.org/officeDocument/2006/docPropsVTypes";
		private const string StrictNamespace = "http://purl.oclc.org/ooxml/officeDocument/docPropsVTypes";

		private OfficeDocumentDocPropsVTypes() { }

		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			return conformance == ST_ConformanceClass.strict ? StrictNamespace : TransitionalNamespace;
		}

		public override string NamespacePrefix
		{
			get { return "vt"; }
		}
	}
}
