// Stand-in for the XML writer of the XLSX part framework: it only passes attributes to the XmlWriter it is given; it writes
// no elements, namespace declarations, alternate content or cached structures, and no part is saved through it here.
using System.Xml;

namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal partial class XmlWriteManager
	{
		private readonly XmlWriter _xmlWriter;

		public XmlWriteManager(XmlWriter xmlWriter)
		{
			this._xmlWriter = xmlWriter;
		}

		public void WriteAttribute(string prefix, string localName, string namespaceUri, string value)
		{
			this._xmlWriter.WriteAttributeString(prefix, localName, namespaceUri, value);
		}

		public void WriteAlternateContentElement(AlternateContentChoice[] choices) { }

		public void WriteEndElement() { }

		public void WriteNamespaceDeclaration(NamespaceDefinitions.XmlNamespaceDefinitionBase namespaceDefinition, bool isDefaultNamespace) { }

		public void WriteUnknownStructure(UnknownStructure unknownStructure) { }
	}
}
