namespace Infragistics.Documents.OfficeOpenXml.Core {

	/// <summary>
	/// a:schemeClr, a colour of the theme.
	/// </summary>
	internal class CT_SchemeColor : EG_ColorChoice {
		public ST_SchemeColorVal Value { get; set; }

		public override TResult Accept<TArg, TResult>( IEG_ColorChoiceVisitor<TArg, TResult> visitor, TArg argument ) {
			return visitor.VisitCT_SchemeColor( this, argument );
		}
	}
}
