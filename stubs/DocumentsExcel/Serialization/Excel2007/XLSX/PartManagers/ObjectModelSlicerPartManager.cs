// Stand-in for the part manager of slicers (binary data kept for the round trip) in the XLSX part framework: it names the part's content type, path and
// relationship type; it neither reads nor writes the part's content, so loading gives no data and saving writes nothing.
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	internal sealed class ObjectModelSlicerPartManager : XmlPartManagerBase
	{
		public static readonly ObjectModelSlicerPartManager Instance = new ObjectModelSlicerPartManager();

		private ObjectModelSlicerPartManager() { }

		public override string ContentType
		{
			get { return "application/vnd.ms-excel.slicer+xml"; }
		}

		public override bool IsNumbered
		{
			get { return true; }
		}

		public override string GetPartName(OfficeApplication application)
		{
			return "/xl/slicers/slicer.xml";
		}

		public override string GetRelationshipType(ST_ConformanceClass conformance)
		{
			return "http://schemas.microsoft.com/office/2007/relationships/slicer";
		}
	}
}
