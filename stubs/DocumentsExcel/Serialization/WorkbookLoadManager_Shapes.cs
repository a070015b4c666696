// Stand-in for the shape geometry of the workbook load managers: it computes no group-child geometry (a child keeps
// its group's bounds).
using System.Drawing;
using Infragistics.Documents.OfficeOpenXml.Core;

namespace Infragistics.Documents.Excel.Serialization
{
	internal abstract partial class WorkbookLoadManager
	{
		protected static Rectangle GetAbsoluteShapeBoundsInTwips( CT_Transform2D transform, float rotation, CT_GroupTransform2D groupTransform, Rectangle groupBounds )
		{
			return groupBounds;
		}
	}
}
