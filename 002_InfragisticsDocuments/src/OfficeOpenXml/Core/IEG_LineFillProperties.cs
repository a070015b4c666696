namespace Infragistics.Documents.OfficeOpenXml.Core {

	/// <summary>
	/// The fill of a DrawingML line: no fill or solid.
	/// </summary>
	internal interface IEG_LineFillProperties {
		TResult Accept<TArg, TResult>( IEG_LineFillPropertiesVisitor<TArg, TResult> visitor, TArg argument );
	}
}
