// Stand-in for the library's own Office extensions namespace: its URI is not known here, so it holds a placeholder URI which no
// document uses; registering it makes no namespace of a real document recognized.
namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions
{
	internal sealed class IGOfficeExtensions : XmlNamespaceDefinitionBase
	{
		public static readonly IGOfficeExtensions Instance = new IGOfficeExtensions();

		private IGOfficeExtensions() { }

		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			return "urn:stand-in:office-extensions";
		}

		public override string NamespacePrefix
		{
			get { return "ext"; }
		}
	}
}
