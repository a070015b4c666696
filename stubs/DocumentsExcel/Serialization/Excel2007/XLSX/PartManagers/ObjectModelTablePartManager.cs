// Stand-in for the part manager of worksheet tables in the XLSX part framework: it names the part's content type, path and
// relationship type; it neither reads nor writes the part's content, so loading gives no data and saving writes nothing.
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	internal sealed class ObjectModelTablePartManager : XmlPartManagerBase
	{
		public static readonly ObjectModelTablePartManager Instance = new ObjectModelTablePartManager();

		private ObjectModelTablePartManager() { }

		public override string ContentType
		{
			get { return "application/vnd.openxmlformats-officedocument.spreadsheetml.table+xml"; }
		}

		public override bool IsNumbered
		{
			get { return true; }
		}

		public override string GetPartName(OfficeApplication application)
		{
			return "/xl/tables/table.xml";
		}

		public override string GetRelationshipType(ST_ConformanceClass conformance)
		{
			return OfficeDocumentRelationships.GetRelationshipType(conformance, "table");
		}
	}
}
