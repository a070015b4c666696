using System;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;

namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// A markup compatibility Choice: the namespace it requires and the action which writes its content.
	/// </summary>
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
