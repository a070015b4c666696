/*
 * The single instance of the 2010 slicer drawing namespace, with the prefix "sle". Its strict and
 * transitional constants are equal, so the conformance argument does not change the URI returned.
 */
namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions
{
	/// <summary>
	/// The 2010 slicer drawing namespace.
	/// </summary>
	internal sealed partial class Drawing2010Slicer : XmlNamespaceDefinitionBase
	{
		/// <summary>
		/// This is the only instance, because the constructor is private.
		/// </summary>
		public static readonly Drawing2010Slicer Instance = new Drawing2010Slicer();

		private const string TransitionalNamespace = "http://schemas.microsoft.com/office/drawing/2010/slicer";
		private const string StrictNamespace = "http://schemas.microsoft.com/office/drawing/2010/slicer";

		private Drawing2010Slicer() { }

		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			// Any value other than strict takes the transitional constant.
			return conformance == ST_ConformanceClass.strict ? StrictNamespace : TransitionalNamespace;
		}

		public override string NamespacePrefix
		{
			get { return "sle"; }
		}
	}
}
