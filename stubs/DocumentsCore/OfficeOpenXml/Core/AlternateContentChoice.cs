// Stand-in for a markup-compatibility Choice of the XLSX part framework's writer: it only keeps the namespace the
// choice requires and the action that writes its content.
using System;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;

namespace Infragistics.Documents.OfficeOpenXml.Core
{
	internal sealed class AlternateContentChoice
	{
		public readonly XmlNamespaceDefinitionBase RequiredNamespace;
		public readonly Action WriteContent;

		public AlternateContentChoice(XmlNamespaceDefinitionBase requiredNamespace, Action writeContent)
		{
			this.RequiredNamespace = requiredNamespace;
			this.WriteContent = writeContent;
		}
	}
}
