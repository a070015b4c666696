// Stand-in for the base of the pivot table part managers of the XLSX part framework: it names the part's content type,
// path and relationship type; it registers no element callbacks, so it reads and writes nothing itself.
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.Excel.Serialization.Excel2007.XLSX;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;

namespace Infragistics.Documents.OfficeOpenXml.Excel.PartManagers
{
	internal abstract class PivotTablePartManager : XmlPartManagerBase
	{
		public override string ContentType
		{
			get { return "application/vnd.openxmlformats-officedocument.spreadsheetml.pivotTable+xml"; }
		}

		public override bool IsNumbered
		{
			get { return true; }
		}

		public override string GetPartName(OfficeApplication application)
		{
			return "/xl/pivotTables/pivotTable.xml";
		}

		protected static ObjectModelExcelDocumentManager GetExcelDocumentManager(PartManagerBase partManager)
		{
			return (ObjectModelExcelDocumentManager)partManager.DocumentManager;
		}

		public override string GetRelationshipType(ST_ConformanceClass conformance)
		{
			return OfficeDocumentRelationships.GetRelationshipType(conformance, "pivotTable");
		}
	}
}
