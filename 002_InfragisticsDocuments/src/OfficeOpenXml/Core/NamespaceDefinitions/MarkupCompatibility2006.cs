using System;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions
{
	/// <summary>
	/// The markup compatibility namespace.
	/// </summary>
	internal sealed partial class MarkupCompatibility2006 : XmlNamespaceDefinitionBase
	{
		public static readonly MarkupCompatibility2006 Instance = new MarkupCompatibility2006();

		private const string TransitionalNamespace = "http://schemas.openxmlformats.org/markup-compatibility/2006";
		private const string StrictNamespace = "http://schemas.openxmlformats.org/markup-compatibility/2006";

		private MarkupCompatibility2006() { }

		public override string GetNamespaceUri(ST_ConformanceClass conformance)
		{
			return conformance == ST_ConformanceClass.strict ? StrictNamespace : TransitionalNamespace;
		}

		public override string NamespacePrefix
		{
			get { return "mc"; }
		}

		/// <summary>
		/// Reads the Requires attribute of the current Choice element: the namespace of the first prefix it lists which the part
		/// manager cannot load, or of the last one if it can load all of them; null if a prefix is not declared.
		/// </summary>
		public static void ReadChoiceElement(XmlPartManagerBase partManager, out string requiredNamespace)
		{
			requiredNamespace = null;

			XmlReadManager readManager = partManager.XmlReadManager;
			foreach (AttributeValue attribute in readManager.CurrentElementAttributes)
			{
				if (attribute.AttributeName.LocalName != "Requires" || !string.IsNullOrEmpty(attribute.AttributeName.NamespaceUri))
					continue;

				foreach (string prefix in attribute.Value.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
				{
					requiredNamespace = readManager.LookupNamespace(prefix);
					if (!partManager.ShouldLoadAlternateContentChoice(requiredNamespace))
						return;
				}
			}
		}
	}
}
