/*
 * The single instance of the Dublin Core terms namespace, with the prefix "dcterms". Its strict
 * and transitional URIs are identical, so conformance never changes the result.
 */
namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions
{
	/// <summary>
	/// The Dublin Core terms namespace.
	/// </summary>
	internal sealed partial class DcTerms : XmlNamespaceDefinitionBase
	{
		/// <summary>
		/// This is the only instance, because the constructor is private.
		/// </summary>
		public static readonly DcTerms Instance = new DcTerms();

		private const string TransitionalNamespace = "http://purl.org/dc/terms/";
		private const string StrictNamespace = "http://purl.org/dc/terms/";

		private DcTerms() { }

		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			// Any value other than strict takes the transitional constant.
			return conformance == ST_ConformanceClass.strict ? StrictNamespace : TransitionalNamespace;
		}

		public override string NamespacePrefix
		{
			get { return "dcterms"; }
		}
	}
}
