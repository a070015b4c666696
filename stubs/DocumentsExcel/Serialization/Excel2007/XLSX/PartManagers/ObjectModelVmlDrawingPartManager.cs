// Stand-in for the part manager of legacy VML drawings (comment shapes, controls, header/footer pictures) in the XLSX part framework: it names the part's content type, path and
// relationship type; it neither reads nor writes the part's content, so loading gives no data and saving writes nothing.
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	internal sealed class ObjectModelVmlDrawingPartManager : XmlPartManagerBase
	{
		public static readonly ObjectModelVmlDrawingPartManager Instance = new ObjectModelVmlDrawingPartManager();

		private ObjectModelVmlDrawingPartManager() { }

		public override string ContentType
		{
			get { return "application/vnd.openxmlformats-officedocument.vmlDrawing"; }
		}

		public override bool IsNumbered
		{
			get { return true; }
		}

		public override string GetPartName(OfficeApplication application)
		{
			return "/xl/drawings/vmlDrawing.vml";
		}

		public override string GetRelationshipType(ST_ConformanceClass conformance)
		{
			return OfficeDocumentRelationships.GetRelationshipType(conformance, "vmlDrawing");
		}
	}
}
