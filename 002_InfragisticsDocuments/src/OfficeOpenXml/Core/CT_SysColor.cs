using System.Drawing;

namespace Infragistics.Documents.OfficeOpenXml.Core {

	/// <summary>
	/// a:sysClr, a system colour; LastColor is the value it had when the file was written, null when absent.
	/// </summary>
	internal class CT_SysColor : EG_ColorChoice {
		public ST_SystemColorVal Value { get; set; }
		public System.Nullable<Color> LastColor { get; set; }

		public override TResult Accept<TArg, TResult>( IEG_ColorChoiceVisitor<TArg, TResult> visitor, TArg argument ) {
			return visitor.VisitCT_SysColor( this, argument );
		}
	}
}
