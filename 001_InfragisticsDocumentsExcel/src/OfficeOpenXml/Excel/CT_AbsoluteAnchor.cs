using Infragistics.Documents.OfficeOpenXml.Core;

namespace Infragistics.Documents.OfficeOpenXml.Excel
{
	/// <summary>
	/// xdr:absoluteAnchor: an object placed at a position and size in EMUs, not moving with the cells.
	/// </summary>
	internal class CT_AbsoluteAnchor : EG_Anchor
	{
		public CT_Point2D Pos { get; set; }
		public CT_PositiveSize2D Ext { get; set; }

		public override TResult Accept<TArg, TResult>(IEG_AnchorVisitor<TArg, TResult> visitor, TArg argument)
		{
			return visitor.VisitCT_AbsoluteAnchor(this, argument);
		}
	}
}
