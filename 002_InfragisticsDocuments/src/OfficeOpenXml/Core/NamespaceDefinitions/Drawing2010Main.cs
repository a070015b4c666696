/*
 * The single instance of the 2010 DrawingML extensions namespace, with the prefix "a14". Both
 * conformance classes return one shared URI, unlike the main DrawingML namespace, which has a
 * separate strict URI.
 */
namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions
{
	/// <summary>
	/// The 2010 DrawingML extensions namespace.
	/// </summary>
	internal sealed partial class Drawing2010Main : XmlNamespaceDefinitionBase
	{
		/// <summary>
		/// This is the only instance, because the constructor is private.
		/// </summary>
		public static readonly Drawing2010Main Instance = new Drawing2010Main();

		private const string TransitionalNamespace = "http://schemas.microsoft.com/office/drawing/2010/main";
		private const string StrictNamespace = "http://schemas.microsoft.com/office/drawing/2010/main";

		private Drawing2010Main() { }

		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			// Any value other than strict takes the transitional constant.
			return conformance == ST_ConformanceClass.strict ? StrictNamespace : TransitionalNamespace;
		}

		public override string NamespacePrefix
		{
			get { return "a14"; }
		}
	}
}
