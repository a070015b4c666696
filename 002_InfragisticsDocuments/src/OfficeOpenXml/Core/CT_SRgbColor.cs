/*
 * An explicit RGB colour choice that dispatches to VisitCT_SRgbColor.
 */
using System.Drawing;

namespace Infragistics.Documents.OfficeOpenXml.Core {

	/// <summary>
	/// a:srgbClr, an explicit RGB colour.
	/// </summary>
	internal class CT_SRgbColor : EG_ColorChoice {
		/// <summary>
		/// DrawingMLMain writes only R, G and B, and a value it reads always has alpha 255.
		/// </summary>
		public Color Value { get; set; }

		public override TResult Accept<TArg, TResult>( IEG_ColorChoiceVisitor<TArg, TResult> visitor, TArg argument ) {
			return visitor.VisitCT_SRgbColor( this, argument );
		}
	}
}
