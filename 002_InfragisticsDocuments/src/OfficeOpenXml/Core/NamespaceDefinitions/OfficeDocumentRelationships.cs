namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions
{
	/// <summary>
	/// The relationships namespace of attributes holding relationship ids.
	/// </summary>
	internal sealed partial class OfficeDocumentRelationships : XmlNamespaceDefinitionBase
	{
		public static readonly OfficeDocumentRelationships Instance = new OfficeDocumentRelationships();

		private const string TransitionalNamespace = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
		private const string StrictNamespace = "http://purl.oclc.org/ooxml/officeDocument/relationships";

		private OfficeDocumentRelationships() { }

		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			return conformance == ST_ConformanceClass.strict ? StrictNamespace : TransitionalNamespace;
		}

		public override string NamespacePrefix
		{
			get { return "r"; }
		}

		/// <summary>
		/// Returns the type of an office document relationship, such as "worksheet", in the conformance class.
		/// </summary>
		public static string GetRelationshipType(ST_ConformanceClass conformance, string name)
		{
			return Instance.GetNamespaceUri(conformance) + "/" + name;
		}
	}
}
