using System.Collections.Generic;
using System.Xml;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// Writes the XML of a part for its part manager: elements and attributes in the namespaces of the document's conformance
	/// class, with the prefixes the namespace definitions give.
	/// </summary>
	internal class XmlWriteManager
	{
		#region Member variables

		private readonly XmlPartManagerBase _partManager;
		private readonly XmlWriter _xmlWriter;

		#endregion //Member variables

		#region Constructor

		public XmlWriteManager(XmlPartManagerBase partManager, XmlWriter xmlWriter)
		{
			this._partManager = partManager;
			this._xmlWriter = xmlWriter;
		}

		#endregion //Constructor

		#region Methods

		#region GetNamespaceUri

		private string GetNamespaceUri(XmlNamespaceDefinitionBase namespaceDefinition)
		{
			return namespaceDefinition.GetNamespaceUri(this._partManager.DocumentManager.Conformance);
		}

		#endregion //GetNamespaceUri

		#region WriteAlternateContentElement

		/// <summary>
		/// Writes an mc:AlternateContent element with a Choice for each of the choices, each requiring its namespace.
		/// </summary>
		public void WriteAlternateContentElement(AlternateContentChoice[] choices)
		{
			this.WriteStartElement(MarkupCompatibility2006.Instance, "AlternateContent");
			foreach (AlternateContentChoice choice in choices)
			{
				this.WriteStartElement(MarkupCompatibility2006.Instance, "Choice");
				this.WriteNamespaceDeclaration(choice.RequiredNamespace, false);
				this.WriteAttribute("Requires", choice.RequiredNamespace.NamespacePrefix);
				choice.WriteContent();
				this.WriteEndElement();
			}

			this.WriteEndElement();
		}

		#endregion //WriteAlternateContentElement

		#region WriteAttribute

		public void WriteAttribute(string prefix, string localName, string namespaceUri, string value)
		{
			this._xmlWriter.WriteAttributeString(prefix, localName, namespaceUri, value);
		}

		/// <summary>
		/// Writes an attribute in no namespace; a null value writes nothing.
		/// </summary>
		public void WriteAttribute(string localName, string value)
		{
			if (value != null)
				this._xmlWriter.WriteAttributeString(localName, value);
		}

		/// <summary>
		/// Writes an attribute in the namespace, with the prefix in scope for it or else the namespace's own; a null value writes nothing.
		/// </summary>
		public void WriteAttribute(XmlNamespaceDefinitionBase namespaceDefinition, string localName, string value)
		{
			if (value == null)
				return;

			string namespaceUri = this.GetNamespaceUri(namespaceDefinition);
			string prefix = this._xmlWriter.LookupPrefix(namespaceUri);
			if (string.IsNullOrEmpty(prefix))
				prefix = namespaceDefinition.NamespacePrefix;

			this._xmlWriter.WriteAttributeString(prefix, localName, namespaceUri, value);
		}

		#endregion //WriteAttribute

		#region WriteEndElement

		public void WriteEndElement()
		{
			this._xmlWriter.WriteEndElement();
		}

		#endregion //WriteEndElement

		#region WriteNamespaceDeclaration

		/// <summary>
		/// Declares the namespace on the current element, as the default namespace or with the namespace's prefix.
		/// </summary>
		public void WriteNamespaceDeclaration(XmlNamespaceDefinitionBase namespaceDefinition, bool isDefaultNamespace)
		{
			string namespaceUri = this.GetNamespaceUri(namespaceDefinition);
			if (isDefaultNamespace)
				this._xmlWriter.WriteAttributeString("xmlns", namespaceUri);
			else
				this._xmlWriter.WriteAttributeString("xmlns", namespaceDefinition.NamespacePrefix, null, namespaceUri);
		}

		#endregion //WriteNamespaceDeclaration

		#region WriteStartElement

		/// <summary>
		/// Starts an element in the namespace: in the default namespace if asked, else with the prefix in scope for the namespace
		/// or the namespace's own prefix. The caller ends it with <see cref="WriteEndElement"/>.
		/// </summary>
		public void WriteStartElement(XmlNamespaceDefinitionBase namespaceDefinition, string localName, bool isDefaultNamespace = false)
		{
			string namespaceUri = this.GetNamespaceUri(namespaceDefinition);
			if (isDefaultNamespace)
				this._xmlWriter.WriteStartElement(string.Empty, localName, namespaceUri);
			else if (this._xmlWriter.LookupPrefix(namespaceUri) != null)
				this._xmlWriter.WriteStartElement(localName, namespaceUri);
			else
				this._xmlWriter.WriteStartElement(namespaceDefinition.NamespacePrefix, localName, namespaceUri);
		}

		#endregion //WriteStartElement

		#region WriteString

		/// <summary>
		/// Writes the text of the current element.
		/// </summary>
		public void WriteString(string value)
		{
			this._xmlWriter.WriteString(value);
		}

		#endregion //WriteString

		#region WriteUnknownStructure

		/// <summary>
		/// Writes an element tree kept from loading, letting the part manager change each element before it is written.
		/// </summary>
		public void WriteUnknownStructure(UnknownStructure unknownStructure)
		{
			this.WriteUnknownElement(unknownStructure.RootElement, new Stack<UnknownElementCache>());
		}

		private void WriteUnknownElement(UnknownElementCache element, Stack<UnknownElementCache> ancestorStack)
		{
			if (this._partManager.TryOverwriteRoundTripData(element, ancestorStack) == OverwriteRoundTripDataResult.RemoveRootElement)
				return;

			QualifiedNameInfo name = element.ElementName;
			this._xmlWriter.WriteStartElement(name.Prefix, name.LocalName, name.NamespaceUri);
			foreach (AttributeValue attribute in element.Attributes)
			{
				QualifiedNameInfo attributeName = attribute.AttributeName;
				this._xmlWriter.WriteAttributeString(attributeName.Prefix, attributeName.LocalName, attributeName.NamespaceUri, attribute.Value);
			}

			if (element.Value != null)
				this._xmlWriter.WriteString(element.Value);

			ancestorStack.Push(element);
			foreach (UnknownElementCache child in element.Children)
				this.WriteUnknownElement(child, ancestorStack);

			ancestorStack.Pop();
			this._xmlWriter.WriteEndElement();
		}

		#endregion //WriteUnknownStructure

		#endregion //Methods
	}
}
