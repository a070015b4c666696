// Stand-in for the part manager of cell comments (comments.xml) in the XLSX part framework: it names the part's content type, path and
// relationship type; it neither reads nor writes the part's content, so loading gives no data and saving writes nothing.
using Infragistics.Documents.OfficeOpenXml.Core;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
	internal sealed class ObjectModelCommentsPartManager : XmlPartManagerBase
	{
		public static readonly ObjectModelCommentsPartManager Instance = new ObjectModelCommentsPartManager();

		private ObjectModelCommentsPartManager() { }

		public override string ContentType
		{
			get { return "application/vnd.openxmlformats-officedocument.spreadsheetml.comments+xml"; }
		}

		public override bool IsNumbered
		{
			get { return true; }
		}

		public override string GetPartName(OfficeApplication application)
		{
			return "/xl/comments.xml";
		}

		public override string GetRelationshipType(ST_ConformanceClass conformance)
		{
			return OfficeDocumentRelationships.GetRelationshipType(conformance, "comments");
		}
	}
}
