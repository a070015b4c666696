/*
 * Maps the extended properties part to the Manager and Company of the workbook's
 * DocumentProperties, reusing the key building, property lookup, decoding and writing helpers of
 * the core properties part manager. On load, the single shared instance has one callback for each
 * of the two elements, and GetUnknownElementAction lets the Properties root pass its children to
 * them. On save, SaveCore writes the root, a namespace declaration and each value that is set.
 * Unlike the core part, its relationship type depends on the conformance class.
 */
using Infragistics.Documents.Core;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	/// <summary>
	/// Loads and saves the extended (application) properties part (docProps/app.xml) of a package: the manager and the
	/// company of the workbook's <see cref="DocumentProperties"/>.
	/// </summary>
	internal sealed class ObjectModelExtendedPropertiesPartManager : XmlPartManagerBase
	{
		#region Static Members

		public static readonly ObjectModelExtendedPropertiesPartManager Instance = new ObjectModelExtendedPropertiesPartManager();

		#endregion // Static Members

		#region Constructor

		private ObjectModelExtendedPropertiesPartManager()
		{
			// Manager and Company are the only elements given callbacks; each decodes the
			// element's text and sets the matching property.
			this.RegisterOnElementLoadedCallback(ObjectModelCorePropertiesPartManager.GetStrictName(OfficeDocumentExtendedProperties.Instance, "Manager"),
				pm => ObjectModelCorePropertiesPartManager.Properties(pm).Manager = ObjectModelCorePropertiesPartManager.ReadValue(pm));
			this.RegisterOnElementLoadedCallback(ObjectModelCorePropertiesPartManager.GetStrictName(OfficeDocumentExtendedProperties.Instance, "Company"),
				pm => ObjectModelCorePropertiesPartManager.Properties(pm).Company = ObjectModelCorePropertiesPartManager.ReadValue(pm));
		}

		#endregion // Constructor

		#region Base Class Overrides

		public override string ContentType
		{
			get { return "application/vnd.openxmlformats-officedocument.extended-properties+xml"; }
		}

		/// <summary>
		/// The properties inside the root element are loaded.
		/// </summary>
		public override UnknownElementAction GetUnknownElementAction(string strictElementName)
		{
			// The root key is built with the same strict-name helper as the callbacks, so the two
			// stay in step.
			if (strictElementName == ObjectModelCorePropertiesPartManager.GetStrictName(OfficeDocumentExtendedProperties.Instance, "Properties"))
				return UnknownElementAction.LoadChildrenNormally;

			return base.GetUnknownElementAction(strictElementName);
		}

		public override string GetPartName(OfficeApplication application)
		{
			return "/docProps/app.xml";
		}

		public override string GetRelationshipType(ST_ConformanceClass conformance)
		{
			// A strict package gets the purl relationship URI; any other conformance gets the
			// transitional one.
			return conformance == ST_ConformanceClass.strict
				? "http://purl.oclc.org/ooxml/officeDocument/relationships/extendedProperties"
				: "http://schemas.openxmlformats.org/officeDocument/2006/relationships/extended-properties";
		}

		protected override WorkItem SaveCore(object context)
		{
			// The context must be a DocumentProperties, or the cast throws.
			DocumentProperties properties = (DocumentProperties)context;

			this.XmlWriteManager.WriteStartElement(OfficeDocumentExtendedProperties.Instance, "Properties", true);
			this.XmlWriteManager.WriteNamespaceDeclaration(OfficeDocumentDocPropsVTypes.Instance, false);
			// Manager is written before Company, and an unset (null or empty) value writes no
			// element, so a workbook with neither saves an empty root.
			ObjectModelCorePropertiesPartManager.WriteProperty(this, OfficeDocumentExtendedProperties.Instance, "Manager", properties.Manager);
			ObjectModelCorePropertiesPartManager.WriteProperty(this, OfficeDocumentExtendedProperties.Instance, "Company", properties.Company);
			this.XmlWriteManager.WriteEndElement();
			return null;
		}

		#endregion // Base Class Overrides
	}
}
