using Infragistics.Documents.OfficeOpenXml.Core;

namespace Infragistics.Documents.OfficeOpenXml.Excel
{
	/// <summary>
	/// xdr:oneCellAnchor: an object whose top-left corner is tied to a cell, with its size in EMUs.
	/// </summary>
	internal class CT_OneCellAnchor : EG_Anchor
	{
		public CT_Marker From { get; set; }
		public CT_PositiveSize2D Ext { get; set; }

		public override TResult Accept<TArg, TResult>(IEG_AnchorVisitor<TArg, TResult> visitor, TArg argument)
		{
			return visitor.VisitCT_OneCellAnchor(this, argument);
		}
	}
}
