// Stand-in for the base of the workbook load managers: it keeps the names it is given; it resolves no hyperlink
// locations (a path and a location are joined with '#', a location alone stays text) and computes no shape geometry
// (group children keep their group's bounds).
using System.Drawing;
using Infragistics.Documents.Core;
using Infragistics.Documents.OfficeOpenXml.Core;

namespace Infragistics.Documents.Excel.Serialization
{
	internal abstract class WorkbookLoadManager : WorkbookSerializationManager
	{
		protected WorkbookLoadManager( Workbook workbook, string filePath )
			: base( workbook, filePath ) { }

		protected abstract WorkItem LoadCore();

		public virtual void OnAfterLoadGlobalSettings() { }

		public virtual WorksheetCellFormatData GetLoadedDefaultCellFormat()
		{
			return null;
		}

		public void AddInternalNamedReference( NamedReference reference, bool hidden )
		{
			reference.Hidden = hidden;
			this.Workbook.CurrentWorkbookReference.AddNamedReference( reference );
		}

		public static object CombineHyperlinkTargetAndLocation( Workbook workbook, string path, string location )
		{
			if ( string.IsNullOrEmpty( location ) )
				return path;

			return path == null ? location : path + "#" + location;
		}

		protected static Rectangle GetAbsoluteShapeBoundsInTwips( CT_Transform2D transform, float rotation, CT_GroupTransform2D groupTransform, Rectangle groupBounds )
		{
			return groupBounds;
		}
	}
}
