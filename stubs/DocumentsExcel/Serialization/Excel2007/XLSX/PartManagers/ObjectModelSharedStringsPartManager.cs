// Stand-in for the part manager of the workbook's shared-string table part in the XLSX part framework: it names the part's content
// type, path and relationship type, reads nothing and writes an empty sst element.
using Infragistics.Documents.Core;
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Excel.NamespaceDefinitions;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	internal sealed class ObjectModelSharedStringsPartManager : XmlPartManagerBase
	{
		public static readonly ObjectModelSharedStringsPartManager Instance = new ObjectModelSharedStringsPartManager();

		private ObjectModelSharedStringsPartManager() { }

		public override string ContentType
		{
			get { return "application/vnd.openxmlformats-officedocument.spreadsheetml.sharedStrings+xml"; }
		}

		public override string GetPartName(OfficeApplication application)
		{
			return "/xl/sharedStrings.xml";
		}

		public override string GetRelationshipType(ST_ConformanceClass conformance)
		{
			return (conformance == ST_ConformanceClass.strict
				? "http://purl.oclc.org/ooxml/officeDocument/relationships/"
				: "http://schemas.openxmlformats.org/officeDocument/2006/relationships/") + "sharedStrings";
		}

		protected override WorkItem SaveCore(object context)
		{
			this.XmlWriteManager.WriteStartElement(SpreadsheetMLMain.Instance, "sst", true);
			this.XmlWriteManager.WriteEndElement();
			return null;
		}
	}
}
