// Stand-in for the part manager of printer settings (binary data kept for the round trip) in the XLSX part framework: it names the part's content type, path and
// relationship type; it neither reads nor writes the part's content, so loading gives no data and saving writes nothing.
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	internal sealed class ObjectModelPrinterSettingsPartManager : PartManagerBase
	{
		public static readonly ObjectModelPrinterSettingsPartManager Instance = new ObjectModelPrinterSettingsPartManager();

		private ObjectModelPrinterSettingsPartManager() { }

		public override string ContentType
		{
			get { return "application/vnd.openxmlformats-officedocument.spreadsheetml.printerSettings"; }
		}

		public override bool IsNumbered
		{
			get { return true; }
		}

		public override string GetPartName(OfficeApplication application)
		{
			return "/xl/printerSettings/printerSettings.bin";
		}

		public override string GetRelationshipType(ST_ConformanceClass conformance)
		{
			return OfficeDocumentRelationships.GetRelationshipType(conformance, "printerSettings");
		}
	}
}
