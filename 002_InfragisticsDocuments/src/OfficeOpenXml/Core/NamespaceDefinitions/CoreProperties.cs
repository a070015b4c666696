/*
 * The single instance of the core properties namespace, with the prefix "cp". Both conformance
 * classes map to the same URI, so strict and transitional packages share it.
 */
namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions
{
	/// <summary>
	/// The core properties namespace.
	/// </summary>
	internal sealed partial class CoreProperties : XmlNamespaceDefinitionBase
	{
		/// <summary>
		/// This is the only instance, because the constructor is private.
		/// </summary>
		public static readonly CoreProperties Instance = new CoreProperties();

		private const string TransitionalNamespace = "http://schemas.openxmlformats.org/package/2006/metadata/core-properties";
		private const string StrictNamespace = "http://schemas.openxmlformats.org/package/2006/metadata/core-properties";

		private CoreProperties() { }

		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			// Any conformance other than strict, including transitional, gets the transitional
			// URI.
			return conformance == ST_ConformanceClass.strict ? StrictNamespace : TransitionalNamespace;
		}

		public override string NamespacePrefix
		{
			get { return "cp"; }
		}
	}
}
