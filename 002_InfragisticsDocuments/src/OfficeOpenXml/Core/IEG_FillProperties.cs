namespace Infragistics.Documents.OfficeOpenXml.Core {

	/// <summary>
	/// A fill of a DrawingML shape: no fill, solid, image (blip) or the group's fill.
	/// </summary>
	internal interface IEG_FillProperties {
		TResult Accept<TArg, TResult>( IEG_FillPropertiesVisitor<TArg, TResult> visitor, TArg argument );
	}
}
