namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions
{
	/// <summary>
	/// The DrawingML main namespace.
	/// </summary>
	internal sealed partial class DrawingMLMain : XmlNamespaceDefinitionBase
	{
		public static readonly DrawingMLMain Instance = new DrawingMLMain();

		private const string TransitionalNamespace = "http://schemas.openxmlformats.org/drawingml/2006/main";
		private const string StrictNamespace = "http://purl.oclc.org/ooxml/drawingml/main";

		private DrawingMLMain() { }

		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			return conformance == ST_ConformanceClass.strict ? StrictNamespace : TransitionalNamespace;
		}

		public override string NamespacePrefix
		{
			get { return "a"; }
		}
	}
}
