namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions
{
	/// <summary>
	/// A namespace whose elements hold the drawing properties of an application's documents.
	/// </summary>
	internal abstract class DrawingNamespaceDefinitionBase : XmlNamespaceDefinitionBase
	{
	}
}
