// Stand-in for the base of the workbook (main) part managers of the XLSX part framework: it names the part's content type,
// path and relationship type; it registers no element callbacks, so it reads and writes nothing itself.
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	internal abstract class ObjectModelWorkbookPartManagerBase : XmlPartManagerBase
	{
		public override string ContentType
		{
			get { return "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml"; }
		}

		public override bool IsNumbered
		{
			get { return false; }
		}

		public override string GetPartName(OfficeApplication application)
		{
			return "/xl/workbook.xml";
		}

		public override string GetRelationshipType(ST_ConformanceClass conformance)
		{
			return (conformance == ST_ConformanceClass.strict
				? "http://purl.oclc.org/ooxml/officeDocument/relationships/"
				: "http://schemas.openxmlformats.org/officeDocument/2006/relationships/") + "officeDocument";
		}
	}
}
