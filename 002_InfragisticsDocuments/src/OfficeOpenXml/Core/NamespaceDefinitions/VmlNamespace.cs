/*
 * Supplies the VML namespace as a singleton with the prefix v. The URI is identical for strict and
 * transitional documents because both constants are equal.
 */
namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions
{
	/// <summary>
	/// The VML namespace.
	/// </summary>
	internal sealed partial class VmlNamespace : XmlNamespaceDefinitionBase
	{
		/// <summary>
		/// Shared by every caller; the private constructor prevents other instances.
		/// </summary>
		public static readonly VmlNamespace Instance = new VmlNamespace();

		private const string TransitionalNamespace = "urn:schemas-microsoft-com:vml";
		private const string StrictNamespace = "urn:schemas-microsoft-com:vml";

		private VmlNamespace() { }

		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			return conformance == ST_ConformanceClass.strict ? StrictNamespace : TransitionalNamespace;
		}

		public override string NamespacePrefix
		{
			get { return "v"; }
		}
	}
}
