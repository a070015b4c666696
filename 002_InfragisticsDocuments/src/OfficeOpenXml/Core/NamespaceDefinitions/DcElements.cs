/*
 * The single instance of the Dublin Core elements namespace, with the prefix "dc". Its strict and
 * transitional URIs are identical, so either conformance yields the same string.
 */
namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions
{
	/// <summary>
	/// The Dublin Core elements namespace.
	/// </summary>
	internal sealed partial class DcElements : XmlNamespaceDefinitionBase
	{
		/// <summary>
		/// This is the only instance, because the constructor is private.
		/// </summary>
		public static readonly DcElements Instance = new DcElements();

		private const string TransitionalNamespace = "http://purl.org/dc/elements/1.1/";
		private const string StrictNamespace = "http://purl.org/dc/elements/1.1/";

		private DcElements() { }

		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			// Any value other than strict takes the transitional constant.
			return conformance == ST_ConformanceClass.strict ? StrictNamespace : TransitionalNamespace;
		}

		public override string NamespacePrefix
		{
			get { return "dc"; }
		}
	}
}
