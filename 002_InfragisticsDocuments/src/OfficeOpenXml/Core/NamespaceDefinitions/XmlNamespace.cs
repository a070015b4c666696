/*
 * Defines the reserved XML namespace as a single shared definition with the "xml" prefix and the
 * same URI for every conformance class. A static helper uses that prefix and URI to write an
 * xml:space="preserve" attribute through a write manager.
 */
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions.Schema;


namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions
{
    internal sealed class XmlNamespace : XmlNamespaceDefinitionBase
    {
        /// <summary>
        /// Each key is the namespace URI with "/" and the attribute's local name appended, such as
        /// "/lang" here, so xml:lang can be looked up as one string.
        /// </summary>
        public const string lang = "http://www.w3.org/XML/1998/namespace/lang";
        public const string space = "http://www.w3.org/XML/1998/namespace/space";

        public static readonly XmlNamespace Instance = new XmlNamespace();

        /// <summary>
        /// The private constructor leaves Instance as the only object of this class.
        /// </summary>
        private XmlNamespace() { }

        private const string Namespace = "http://www.w3.org/XML/1998/namespace";
        private const string _NamespacePrefix = "xml";

        public override string GetNamespaceUri(ST_ConformanceClass conformance)
        {
            // Transitional, strict and any other value all return the same URI.
            switch (conformance)
            {
                case ST_ConformanceClass.transitional:
                case ST_ConformanceClass.strict:
                    return Namespace;

                default:
                    return Namespace;
            }
        }

        public override string NamespacePrefix
        {
            get { return _NamespacePrefix; }
        }

        /// <summary>
        /// Writes a 'space' attribute on the current element.
        /// </summary>
        public static void WriteSpacePreserveAttribute(XmlWriteManager writeManager)
        {
            // Produces xml:space="preserve" on the element currently open in the writer.
            writeManager.WriteAttribute(_NamespacePrefix, "space", Namespace, "preserve");
        }
    }
}
