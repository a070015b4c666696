/*
 * Maps the core properties part of a package to the workbook's DocumentProperties and back. On
 * load, the single shared instance runs one callback per property element, keyed by the element's
 * strict-conformance name; each callback decodes the element's text and sets one property of the
 * workbook it finds through the part manager's document manager. GetUnknownElementAction lets the
 * root's children reach those callbacks. On save, SaveCore writes the root, its namespace
 * declarations, each property that is set and a creation time. The static helpers at the end are
 * shared with the extended properties part manager.
 */
using System;
using Infragistics.Documents.Core;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Excel;
using CorePropertiesNamespace = Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions.CoreProperties;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	/// <summary>
	/// Loads and saves the core properties part (docProps/core.xml) of a package: the title, subject, author, keywords,
	/// comments, category and status of the workbook's <see cref="DocumentProperties"/>.
	/// </summary>
	internal sealed class ObjectModelCorePropertiesPartManager : XmlPartManagerBase
	{
		#region Constants

		private const string ContentTypeValue = "application/vnd.openxmlformats-package.core-properties+xml";
		private const string RelationshipTypeValue = "http://schemas.openxmlformats.org/package/2006/relationships/metadata/core-properties";

		#endregion // Constants

		#region Static Members

		/// <summary>
		/// The callbacks find the workbook through the part manager passed to them, so the instance
		/// holds no workbook of its own.
		/// </summary>
		public static readonly ObjectModelCorePropertiesPartManager Instance = new ObjectModelCorePropertiesPartManager();

		#endregion // Static Members

		#region Constructor

		private ObjectModelCorePropertiesPartManager()
		{
			// Element and property names do not always match: creator fills Author, description
			// fills Comments and contentStatus fills Status.
			this.RegisterOnElementLoadedCallback(GetStrictName(DcElements.Instance, "title"), pm => Properties(pm).Title = ReadValue(pm));
			this.RegisterOnElementLoadedCallback(GetStrictName(DcElements.Instance, "subject"), pm => Properties(pm).Subject = ReadValue(pm));
			this.RegisterOnElementLoadedCallback(GetStrictName(DcElements.Instance, "creator"), pm => Properties(pm).Author = ReadValue(pm));
			this.RegisterOnElementLoadedCallback(GetStrictName(CorePropertiesNamespace.Instance, "keywords"), pm => Properties(pm).Keywords = ReadValue(pm));
			this.RegisterOnElementLoadedCallback(GetStrictName(DcElements.Instance, "description"), pm => Properties(pm).Comments = ReadValue(pm));
			this.RegisterOnElementLoadedCallback(GetStrictName(CorePropertiesNamespace.Instance, "category"), pm => Properties(pm).Category = ReadValue(pm));
			this.RegisterOnElementLoadedCallback(GetStrictName(CorePropertiesNamespace.Instance, "contentStatus"), pm => Properties(pm).Status = ReadValue(pm));
		}

		#endregion // Constructor

		#region Base Class Overrides

		public override string ContentType
		{
			get { return ContentTypeValue; }
		}

		/// <summary>
		/// The properties inside the root element are loaded.
		/// </summary>
		public override UnknownElementAction GetUnknownElementAction(string strictElementName)
		{
			// The root element has no callback; returning LoadChildrenNormally for it lets its
			// child elements reach the callbacks registered in the constructor, and any other
			// unknown element is handled as the base class decides.
			if (strictElementName == GetStrictName(CorePropertiesNamespace.Instance, "coreProperties"))
				return UnknownElementAction.LoadChildrenNormally;

			return base.GetUnknownElementAction(strictElementName);
		}

		public override string GetPartName(OfficeApplication application)
		{
			return "/docProps/core.xml";
		}

		public override string GetRelationshipType(ST_ConformanceClass conformance)
		{
			return RelationshipTypeValue;
		}

		#region SaveCore

		protected override WorkItem SaveCore(object context)
		{
			// The context must be a DocumentProperties, or the cast throws.
			DocumentProperties properties = (DocumentProperties)context;
			XmlWriteManager writer = this.XmlWriteManager;

			writer.WriteStartElement(CorePropertiesNamespace.Instance, "coreProperties");
			// These prefixes are declared once on the root; the xsi declaration is what the type
			// attribute on created needs, and its dcterms value relies on the declaration after
			// it.
			writer.WriteNamespaceDeclaration(DcElements.Instance, false);
			writer.WriteNamespaceDeclaration(DcTerms.Instance, false);
			writer.WriteNamespaceDeclaration(DcDcmiType.Instance, false);
			writer.WriteNamespaceDeclaration(XmlSchemaInstance.Instance, false);

			// An unset (null or empty) property writes no element, so only the properties that
			// hold text appear, in this order, with created between description and category.
			WriteProperty(this, DcElements.Instance, "title", properties.Title);
			WriteProperty(this, DcElements.Instance, "subject", properties.Subject);
			WriteProperty(this, DcElements.Instance, "creator", properties.Author);
			WriteProperty(this, CorePropertiesNamespace.Instance, "keywords", properties.Keywords);
			WriteProperty(this, DcElements.Instance, "description", properties.Comments);

			// created is always written and holds the UTC time of saving to the second, not a
			// value from the properties, in the form yyyy-MM-ddTHH:mm:ssZ, for example ending in
			// T14:05:09Z.
			writer.WriteStartElement(DcTerms.Instance, "created");
			writer.WriteAttribute(XmlSchemaInstance.Instance, "type", "dcterms:W3CDTF");
			writer.WriteString(DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", System.Globalization.CultureInfo.InvariantCulture));
			writer.WriteEndElement();

			WriteProperty(this, CorePropertiesNamespace.Instance, "category", properties.Category);
			WriteProperty(this, CorePropertiesNamespace.Instance, "contentStatus", properties.Status);

			writer.WriteEndElement();
			return null;
		}

		#endregion // SaveCore

		#endregion // Base Class Overrides

		#region Methods

		/// <summary>
		/// The strict name of an element, as the element load callbacks are keyed.
		/// </summary>
		internal static string GetStrictName(XmlNamespaceDefinitionBase namespaceDefinition, string localName)
		{
			// For localName title this gives the namespace's strict URI followed by /title; the
			// constructor's keys and the root test in GetUnknownElementAction are built the same
			// way, so both use the strict URI whichever conformance the package has.
			return namespaceDefinition.GetNamespaceUri(ST_ConformanceClass.strict) + "/" + localName;
		}

		internal static DocumentProperties Properties(XmlPartManagerBase partManager)
		{
			// The cast means this only works for part managers run by an
			// ObjectModelExcelDocumentManager.
			return ((ObjectModelExcelDocumentManager)partManager.DocumentManager).Workbook.DocumentProperties;
		}

		/// <summary>
		/// The value of the property element being loaded, its escaped characters (_xHHHH_) read.
		/// </summary>
		internal static string ReadValue(XmlPartManagerBase partManager)
		{
			return ST_Xstring.Decode(partManager.XmlReadManager.CurrentElementValue);
		}

		/// <summary>
		/// Writes an element holding the escaped value of a property which is set.
		/// </summary>
		internal static void WriteProperty(XmlPartManagerBase partManager, XmlNamespaceDefinitionBase namespaceDefinition, string localName, string value)
		{
			if (string.IsNullOrEmpty(value))
				return;

			partManager.XmlWriteManager.WriteStartElement(namespaceDefinition, localName);
			// Encoding here pairs with the ST_Xstring.Decode in ReadValue, so a value saved and
			// loaded again comes back with the same characters.
			partManager.XmlWriteManager.WriteString(ST_Xstring.Encode(value));
			partManager.XmlWriteManager.WriteEndElement();
		}

		#endregion // Methods
	}
}
