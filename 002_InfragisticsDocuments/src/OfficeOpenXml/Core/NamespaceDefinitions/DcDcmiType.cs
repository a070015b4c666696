/*
 * The single instance of the DCMI type namespace, with the prefix "dcmitype". The strict and
 * transitional constants hold the same URI, so conformance never changes the result.
 */
namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions
{
	/// <summary>
	/// The Dublin Core DCMI type vocabulary namespace.
	/// </summary>
	internal sealed partial class DcDcmiType : XmlNamespaceDefinitionBase
	{
		/// <summary>
		/// This is the only instance, because the constructor is private.
		/// </summary>
		public static readonly DcDcmiType Instance = new DcDcmiType();

		private const string TransitionalNamespace = "http://purl.org/dc/dcmitype/";
		private const string StrictNamespace = "http://purl.org/dc/dcmitype/";

		private DcDcmiType() { }

		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			// Any value other than strict takes the transitional constant.
			return conformance == ST_ConformanceClass.strict ? StrictNamespace : TransitionalNamespace;
		}

		public override string NamespacePrefix
		{
			get { return "dcmitype"; }
		}
	}
}
