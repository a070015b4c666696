/*
 * Supplies the Office VML extensions namespace as a singleton with the prefix o. Both constants
 * hold the same URI, so the conformance class does not change what is written.
 */
namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions
{
	/// <summary>
	/// The Office VML extensions namespace.
	/// </summary>
	internal sealed partial class OfficeNamespace : XmlNamespaceDefinitionBase
	{
		public static readonly OfficeNamespace Instance = new OfficeNamespace();

		private const string TransitionalNamespace = "urn:schemas-microsoft-com:office:office";
		private const string StrictNamespace = "urn:schemas-microsoft-com:office:office";

		private OfficeNamespace() { }

		/// <summary>
		/// Either branch returns the same text.
		/// </summary>
		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			return conformance == ST_ConformanceClass.strict ? StrictNamespace : TransitionalNamespace;
		}

		public override string NamespacePrefix
		{
			get { return "o"; }
		}
	}
}
