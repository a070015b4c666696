namespace Infragistics.Documents.OfficeOpenXml.Core {

	/// <summary>
	/// a:solidFill, for shapes and lines alike; Value is null when the element names no colour.
	/// </summary>
	internal class CT_SolidFillProperties : IEG_FillProperties, IEG_LineFillProperties {
		public EG_ColorChoice Value { get; set; }

		TResult IEG_FillProperties.Accept<TArg, TResult>( IEG_FillPropertiesVisitor<TArg, TResult> visitor, TArg argument ) {
			return visitor.VisitCT_SolidFillProperties( this, argument );
		}

		TResult IEG_LineFillProperties.Accept<TArg, TResult>( IEG_LineFillPropertiesVisitor<TArg, TResult> visitor, TArg argument ) {
			return visitor.VisitCT_SolidFillProperties( this, argument );
		}
	}
}
