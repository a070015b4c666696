// Stand-in for the image saving of the .xlsx save manager: it saves no images.
using System.Collections.Generic;
using System.Drawing;
using Infragistics.Documents.Core;

namespace Infragistics.Documents.Excel.Serialization.Excel2007
{
	internal partial class WorkbookSaveManagerExcel2007
	{
		public WorkItem SaveAllImages( WorksheetShapeCollection shapes, Dictionary<Image, string> relationshipIdsByImage )
		{
			return null;
		}
	}
}
