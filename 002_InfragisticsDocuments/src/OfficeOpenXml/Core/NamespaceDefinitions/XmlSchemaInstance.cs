/*
 * Defines the XML Schema instance namespace as a single shared definition with the "xsi" prefix
 * and one URI for all conformance classes.
 */
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions.Schema;

namespace Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions
{
    internal sealed class XmlSchemaInstance : XmlNamespaceDefinitionBase
    {
        public static readonly XmlSchemaInstance Instance = new XmlSchemaInstance();

        /// <summary>
        /// The namespace URI with "/type" appended gives one lookup key for the xsi:type attribute.
        /// </summary>
        public const string type = "http://www.w3.org/2001/XMLSchema-instance/type";

        /// <summary>
        /// Only Instance can be created.
        /// </summary>
        private XmlSchemaInstance() { }

        private const string Namespace = "http://www.w3.org/2001/XMLSchema-instance";
        private const string _NamespacePrefix = "xsi";

        public override string GetNamespaceUri(ST_ConformanceClass conformance)
        {
            // Every conformance value falls through to the same URI.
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
    }
}
