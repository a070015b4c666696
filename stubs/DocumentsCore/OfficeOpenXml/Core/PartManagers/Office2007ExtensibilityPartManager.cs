// Stand-in for the part manager of the Office 2007 user interface extensibility part of the XLSX part framework: it only writes
// back the part kept on load (OfficeDocumentManager.Office2007Extensibility) and reads nothing itself.
using Infragistics.Documents.Core;

namespace Infragistics.Documents.OfficeOpenXml.Core.PartManagers
{
	internal sealed class Office2007ExtensibilityPartManager : PartManagerBase
	{
		public static readonly Office2007ExtensibilityPartManager Instance = new Office2007ExtensibilityPartManager();

		private Office2007ExtensibilityPartManager() { }

		public override string ContentType
		{
			get { return "application/xml"; }
		}

		public override string GetPartName(OfficeApplication application)
		{
			return "/customUI/customUI.xml";
		}

		public override string GetRelationshipType(ST_ConformanceClass conformance)
		{
			return "http://schemas.microsoft.com/office/2006/relationships/ui/extensibility";
		}

		public override WorkItem Save(object context)
		{
			RoundTripControlData data = this.DocumentManager.Office2007Extensibility;
			return data == null ? null : data.Save(this.DocumentManager, this.PartStream, true);
		}
	}
}
