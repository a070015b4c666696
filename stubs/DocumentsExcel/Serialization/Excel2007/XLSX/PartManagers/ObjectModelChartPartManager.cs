// Stand-in for the chart part manager: it names the chart part; charts are neither read nor written.
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	internal sealed class ObjectModelChartPartManager : XmlPartManagerBase
	{
		public static readonly ObjectModelChartPartManager Instance = new ObjectModelChartPartManager();

		private ObjectModelChartPartManager() { }

		public override string ContentType
		{
			get { return "application/vnd.openxmlformats-officedocument.drawingml.chart+xml"; }
		}

		public override bool IsNumbered
		{
			get { return true; }
		}

		public override string GetPartName( OfficeApplication application )
		{
			return "/xl/charts/chart.xml";
		}

		public override string GetRelationshipType( ST_ConformanceClass conformance )
		{
			return OfficeDocumentRelationships.GetRelationshipType(conformance, "chart");
		}
	}
}
