/*
 * The single instance of the DrawingML chart namespace, with the prefix "c". Unlike most
 * namespaces here, its strict URI differs from its transitional URI.
 */
namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions
{
	/// <summary>
	/// The DrawingML chart namespace.
	/// </summary>
	internal sealed partial class DrawingMLChart : XmlNamespaceDefinitionBase
	{
		/// <summary>
		/// This is the only instance, because the constructor is private.
		/// </summary>
		public static readonly DrawingMLChart Instance = new DrawingMLChart();

		private const string TransitionalNamespace = "http://schemas.openxmlformats.org/drawingml/2006/chart";
		private const string StrictNamespace = "http://purl.oclc.org/ooxml/drawingml/chart";

		private DrawingMLChart() { }

		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			// Only strict selects the strict URI; every other conformance value, including
			// transitional, gets the transitional one.
			return conformance == ST_ConformanceClass.strict ? StrictNamespace : TransitionalNamespace;
		}

		public override string NamespacePrefix
		{
			get { return "c"; }
		}
	}
}
