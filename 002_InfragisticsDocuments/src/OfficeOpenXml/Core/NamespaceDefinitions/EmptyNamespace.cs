/*
 * The single instance standing for unqualified names. Its URI and prefix are both empty strings
 * for every conformance class.
 */
namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions
{
	/// <summary>
	/// The empty namespace of unqualified names.
	/// </summary>
	internal sealed partial class EmptyNamespace : XmlNamespaceDefinitionBase
	{
		/// <summary>
		/// This is the only instance, because the constructor is private.
		/// </summary>
		public static readonly EmptyNamespace Instance = new EmptyNamespace();

		private const string TransitionalNamespace = "";
		private const string StrictNamespace = "";

		private EmptyNamespace() { }

		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			// Both branches return an empty string, so the conformance argument never changes the
			// result.
			return conformance == ST_ConformanceClass.strict ? StrictNamespace : TransitionalNamespace;
		}

		public override string NamespacePrefix
		{
			get { return ""; }
		}
	}
}
